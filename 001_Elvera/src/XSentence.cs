/*
 * Holds one sentence of text and its mistakes. Check sends the text and a genre to the server
 * through XCore.RequestElvera. ReadMistake then turns each JSON object in the answer into an
 * XMistake. A flag that is set whenever Text changes lets Check return null when nothing has
 * changed. AddMistake, ClearMistakes and Delete keep each mistake tied to its sentence, working
 * under a lock on the mistake list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elvera
{
	public class XSentence
	{
		private List<XMistake> _mistakes = new List<XMistake>();
		private XSentenceList _sentenceList = null;
		private string _text;
		object _tag;
		private int _storyIndex;
		private int _index;
		private bool _checkNeeded = true;

		public XSentenceList SentenceList
		{
			get { return _sentenceList; }
			set { _sentenceList = value; }
		}

		public string Text
		{
			get { return _text; }
			set
			{
				// Only a real change marks the sentence for rechecking; assigning the same text
				// leaves the flag as it was.
				if (_text != value)
				{
					_text = value;
					_checkNeeded = true;
				}
			}
		}

		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		public int StoryIndex
		{
			get { return _storyIndex; }
			set { _storyIndex = value; }
		}

		public int Index
		{
			get { return _index; }
			set { _index = value; }
		}
		public XSentence(string sentenceText, int storyIndex)
		{
			_text = sentenceText;
			_storyIndex = storyIndex;
		}
		/// <summary>
		/// Returns false for null text or for text with no letter, such as "..." or "42".
		/// </summary>
		private bool StringContainLetters(string s)
		{
			if ( s != null )
			{
				for(int i = 0; i < s.Length; i++)
				{
					if ( Char.IsLetter(s[i]) )
						return true;
				}
			}
			return false;
		}
		 
		/// <summary>
		/// Returns null when no check is needed. Returns an empty list when the text has no letters
		/// or the request result is not Ok. Found mistakes are returned rather than added to
		/// Mistakes, and CheckNeeded is left unchanged.
		/// </summary>
		public List<XMistake> Check(string genre)
		{
			if (_checkNeeded)
			{
				List<XMistake> result = new List<XMistake>();
				if (StringContainLetters(_text))
				{
					JsonReader r;
					LoginResult loginResult = XCore.RequestElvera(_text, genre, "&fullCards=true",
						Properties.Settings.Default.ServerTimeout, out r);
					if (loginResult == LoginResult.Ok)
					{
						try
						{
							while (r.Read())
							{
								if (r.TokenType == JsonToken.StartObject)
								{
									result.Add(ReadMistake(r));
								}
							}
							r.Close();
						}
						catch (Exception ex)
						{
							// Parse failures are rethrown with the original exception kept as the
							// inner exception.
							throw new Exception("Error during server answer analysis", ex);
						}
					}
				}
				return result;
			}
			return null;
		}

		public List<XMistake> Mistakes
		{
			get { return _mistakes; }
		}

		private XMistake ReadMistake(JsonReader r)
		{
			string propName = "";
			XMistake result = new XMistake(this);
			while (r.Read() && r.TokenType != JsonToken.EndObject)
			{
				if (r.TokenType == JsonToken.PropertyName)
				{
					propName = r.Value.ToString();
				}
				else
				{
					switch (propName)
					{
						case "s":
							result.Start = (int)(long)r.Value;
							break;
						case "e":
							// The end offset becomes a length measured from Start, so "s" must
							// come before "e". For example, s=4 and e=9 give Substring(4, 5).
							int len = (int)(long)r.Value - result.Start;
							result.TextContainingMistake = _text.Substring(result.Start, len);
							break;
						case "class":
							result.MistakeClass = r.Value.ToString();
							break;
						case "caption":
							result.Caption = r.Value.ToString();
							break;
						case "description":
							string description = r.Value.ToString();
							// Empty descriptions, or ones ending in "null", are skipped and the
							// property is left untouched.
							if (!string.IsNullOrEmpty(description) && !description.EndsWith("null"))
								result.LongDescription = description;
							break;
						case "shortDescription":
							string shortDescription = r.Value.ToString();
							if (!string.IsNullOrEmpty(shortDescription) && !shortDescription.EndsWith("null"))
								result.ShortDescription = shortDescription;
							break;
						case "categoryTitle":
							result.MistakeClassTitle = r.Value.ToString();
							break;
						case "replacements":
							// For an array value, every element up to EndArray is collected as a
							// replacement string.
							if (r.TokenType == JsonToken.StartArray)
							{
								List<string> replacements = new List<string>();
								while (r.Read() && r.TokenType != JsonToken.EndArray)
								{
									replacements.Add(r.Value.ToString());
								}
								result.Replacements = replacements.ToArray();
							}
							break;
					}
				}
			}
			// Enhancement mistakes get a fixed title that overrides any categoryTitle sent by the
			// server.
			if (result.Category == MistakeCategory.Enhancement)
			{
				result.MistakeClassTitle = "Synonym Suggestions";
			}
			return result;
		}

		public override string ToString()
		{
			return _text;
		}

		public bool CheckNeeded
		{
			get
			{
				return _checkNeeded;
			}
			set
			{
				_checkNeeded = value;
			}
		}

		public void ClearMistakes()
		{
			XMistake[] mm;
			// The list is copied before clearing, so Delete runs on each former mistake after the
			// list is already empty.
			lock (_mistakes)
			{
				mm = _mistakes.ToArray();
				_mistakes.Clear();
				foreach (XMistake m in mm)
				{
					m.Delete();
				}
			}
		}

		public void Delete()
		{
			ClearMistakes();
			if (_sentenceList != null)
				_sentenceList.Remove(this);
		}

		public bool Collapsed
		{
			get { return string.IsNullOrEmpty(Text); }
		}

		public void AddMistake(XMistake m)
		{
			lock (_mistakes)
			{
				// The mistake is removed from its previous sentence first, so it sits in only one
				// sentence's list at a time.
				XSentence prevSentence = m.Sentence as XSentence;
				if (prevSentence != null)
					prevSentence._mistakes.Remove(m);
				m.Sentence = this;
				_mistakes.Add(m);
			}
		}
	}
}
