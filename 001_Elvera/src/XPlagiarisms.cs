/*
 * Runs a plagiarism check for a text and holds its result. StartCheck hands the text to XCore with
 * CheckFinished as the callback, which parses the JSON reply into a linked list of matched ranges,
 * computes the matched percentage and reports back through the caller's callback. StopCheck marks
 * the check cancelled and detaches that callback, so a reply arriving later is dropped. Once
 * results exist, a cursor over the list supports stepping, peeking and removing matches, and each
 * removal recomputes the percentage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Elvera
{
	public class XPlagiarisms : IEnumerable<XPlagiarism>
	{
		/// <summary>
		/// Cleared by StopCheck; a null value here is what Stopped reports.
		/// </summary>
		private Action<XPlagiarisms> _checkFinished;

		private string _textToCheck;

        public string TextToCheck => this._textToCheck;

        /// <summary>
        /// Created only when a non-null reply is parsed, so enumeration, GoFirst and Remove expect
        /// a finished check.
        /// </summary>
        private LinkedList<XPlagiarism> _plagiarisms;
		private int _plagiarismPercent;
		private PlagiarismCheckResult _checkResult = PlagiarismCheckResult.NotStarted;
		/// <summary>
		/// Cursor over _plagiarisms; null before any result or when the list is empty.
		/// </summary>
		private LinkedListNode<XPlagiarism> _current;
		public static XPlagiarisms StartCheck(string textToCheck, Action<XPlagiarisms> checkFinished)
		{
			XPlagiarisms result = new XPlagiarisms(textToCheck, checkFinished);
			// CheckFinished is passed as a method group, so the reply updates this same instance.
			XCore.CheckPlagiarismAsync(textToCheck, result.CheckFinished);
			return result;
		}
		public XPlagiarisms(string textToCheck, Action<XPlagiarisms> checkFinished)
		{
			this._textToCheck = textToCheck;
			this._checkFinished = checkFinished;
		}

        public bool Stopped
        {
            get
            {
                lock (this)
                {
                    return this._checkFinished == null;
                }
            }
        }
        public void StopCheck()
		{
            lock (this)
            {
                // The caller's callback runs once with Cancelled and a -1 percent, then is
                // detached. Any later RaiseCheckFinished does nothing.
                this._checkResult = PlagiarismCheckResult.Cancelled;
                this._plagiarismPercent = -1;
                this.RaiseCheckFinished();
                this._checkFinished = null;
            }
        }
		private void CheckFinished(string answer)
		{
		    // A reply that arrives after StopCheck is dropped without notifying anyone.
		    if (this._checkResult == PlagiarismCheckResult.Cancelled)
		    {
                return;
		    }

			if (answer != null)
			{
				// Sums the lengths of the kept matches and feeds the percentage.
				int matchedLength = 0;
				int textLength = this._textToCheck.Length;
				try
				{
					this._plagiarisms = new LinkedList<XPlagiarism>();
					JsonReader jsonReader = new JsonTextReader(new StringReader(answer));
					while (jsonReader.Read())
					{
						if (jsonReader.TokenType == JsonToken.StartObject)
						{
							XPlagiarism plagiarism = this.ReadPlagiarism(jsonReader);
							// Entries whose End is not after Start are dropped and add nothing to
							// the percentage.
							if (plagiarism.End > plagiarism.Start)
							{
								plagiarism.Text = this._textToCheck.Substring(plagiarism.Start, plagiarism.End - plagiarism.Start);
								matchedLength += plagiarism.End - plagiarism.Start;
								this._plagiarisms.AddLast(plagiarism);
							}
						}
					}
					jsonReader.Close();
				}
				catch (Exception inner)
				{
					// The parse failure propagates wrapped, and in that case the completion
					// callback is not raised.
					this._checkResult = PlagiarismCheckResult.Error;
					throw new Exception("Error during server response analysis", inner);
				}
				// Rounded up. Example: matches covering 10..30 and 50..65 in a 200-character text
				// give 35*100/200 = 17.5, shown as 18.
				this._plagiarismPercent = textLength > 0 ? (int)Math.Ceiling(matchedLength * 100.0 / textLength) : 0;
				this._current = this._plagiarisms.First;
				// ReadPlagiarism may already have set Error from an "error" property; that result
				// is kept instead of being overwritten.
				if (this._checkResult != PlagiarismCheckResult.Error)
				{
					// A "limitsreset" entry seen during parsing sets TrialMode, which turns the
					// outcome into LimitsReached.
					this._checkResult = ((XCore.TrialMode == TrialMode.LimitsOver) ? PlagiarismCheckResult.LimitsReached : PlagiarismCheckResult.Checked);
				}
			}
			else
			{
				this._checkResult = PlagiarismCheckResult.Error;
			}
			this.RaiseCheckFinished();
		}
		private void RaiseCheckFinished()
		{
		    lock (this)
		    {
				this._checkFinished?.Invoke(this);
            }
        }

        public PlagiarismCheckResult CheckResult => _checkResult;

        public bool CheckForTextChange(string text)
		{
			if (text != this._textToCheck)
			{
				// Marks the result stale but keeps the matches; returns true when the text
				// differs.
				this._checkResult = PlagiarismCheckResult.TextChanged;
				return true;
			}
			return false;
		}

        public int PlagiarismPercent => this._plagiarismPercent;

        private XPlagiarism ReadPlagiarism(JsonReader r)
		{
			string propertyName = "";
			XPlagiarism result = new XPlagiarism();
			while (r.Read() && r.TokenType != JsonToken.EndObject)
			{
				if (r.TokenType == JsonToken.PropertyName)
				{
					// Names are lowercased, and each value is handled according to the name read
					// just before it.
					propertyName = r.Value.ToString().ToLower();
				}
				else
				{
					if (propertyName != null)
					{
						switch (propertyName)
						{
						case "limitsreset":
						    if (r.TokenType != JsonToken.Integer)
						    {
						        continue;
						    }

						    // JSON integers come back from the reader as long values, which is why
						    // they are cast as long here and before the int casts below.
						    XUser.TimeLeftDailyLimitReset = (long)r.Value;
						    XCore.TrialMode = TrialMode.LimitsOver;
						    continue;
						case "error":
						    if (r.TokenType != JsonToken.String || r.Value == null)
						    {
						        continue;
						    }

						    // The error text only marks the check failed when it maps to
						    // NotLoggedIn.
						    if (XLoginResults.Instance.GetLoginResult(r.Value.ToString()) != LoginResult.NotLoggedIn)
						    {
						        continue;
						    }

						    this._checkResult = PlagiarismCheckResult.Error;
						    continue;
						case "s":
						    result.Start = (int)(long)r.Value;
						    continue;
						case "e":
						    result.End = (int)(long)r.Value;
						    continue;
						case "description":
							// Only description leaves the switch; every other case continues the
							// loop directly.
							break;
						default:
						    continue;
						}
						result.Description = r.Value.ToString();
					}
				}
			}
			return result;
		}

        public IEnumerator<XPlagiarism> GetEnumerator() => this._plagiarisms.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this._plagiarisms.GetEnumerator();

        /// <summary>
        /// Current, Next and Prev only look at entries; they never move the cursor.
        /// </summary>
        public XPlagiarism Current => this._current != null ? this._current.Value : null;

        public void GoFirst()
		{
			this._current = this._plagiarisms.First;
		}
		public XPlagiarism Next => _current != null && _current.Next != null ? _current.Next.Value : null;
		public XPlagiarism Prev => _current != null && _current.Previous != null ? _current.Previous.Value : null;
		public bool GoNext()
		{
			if (this._current != null)
			{
				if (this._current.Next != null)
				{
					this._current = this._current.Next;
					return true;
				}
				return false;
			}
			else
			{
				// From a null cursor, GoNext starts at the first entry, while GoPrev just returns
				// false.
				this._current = this._plagiarisms.First;
				return this._current != null;
			}
		}
		public bool GoPrev()
		{
			if (this._current != null)
			{
				if (this._current.Previous != null)
				{
					this._current = this._current.Previous;
					return true;
				}
				return false;
			}
			return false;
		}
		public void Remove(XPlagiarism p)
		{
			if (this._current != null && this._current.Value == p)
			{
				// The cursor moves to the following entry, or to the previous one when at the end,
				// before the node is removed. Removing the only entry leaves the cursor null.
				this._current = this._current.Next ?? this._current.Previous;
			}
			this._plagiarisms.Remove(p);
			this.UpdatePercent();
		}
		private void UpdatePercent()
		{
			int length = this._textToCheck.Length;
			if (length > 0)
			{
				int matchedLength = 0;
				foreach (XPlagiarism plagiarism in this)
				{
					matchedLength += plagiarism.End - plagiarism.Start;
				}
				// Uses the same rounding-up formula as CheckFinished over the remaining matches;
				// an empty text gives 0.
				this._plagiarismPercent = (int)Math.Ceiling(matchedLength * 100.0 / length);
				return;
			}
			this._plagiarismPercent = 0;
		}
	}
}
