/*
 * Checks sentences story by story, asking an ISentenceUpdater for the first and next sentence and
 * handing each sentence's mistakes to it. StartCheckAsync runs Check on a lowest-priority
 * background thread. Check loops over stories and adds sentences the updater supplies to the
 * current XSentenceList. Recheck instead runs Check on the caller's thread, starting near one
 * sentence, with a temporary updater and a budget of three sentences. Stopping is cooperative:
 * StopCheckAsync only sets a flag that the loops test between steps.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;

namespace Elvera
{
	public class XSentencesChecker
	{
		private CheckState _state;
		private XSentences _sentences = new XSentences();
		public  Thread _checkThread;
		private ISentenceUpdater _sentenceUpdater;
		private string _genre;		
		private int _storyIndex = 1;
		private bool _stopCheck;
		private XMistakes _mistakes = new XMistakes();
		private XSentenceList _sentenceList;
		/// <summary>
		/// A value of -1 means no limit; Recheck sets a budget of 3 while it runs.
		/// </summary>
		private int _sentencesCount = -1;
		private bool _newMistakesFound;

		public CheckState State
		{
			get
			{
				return _state;
			}
			set
			{
				_state = value;
			}
		}

		public XSentencesChecker(ISentenceUpdater sentenceUpdater, string genre)
		{
			_sentenceUpdater = sentenceUpdater;
			_genre = genre;
		}

		public XSentences Sentences
		{
			get
			{
				return _sentences;
			}
			set
			{
				_sentences = value;
			}
		}

		public void Join()
		{
			if (_checkThread != null)
			{
				try
				{
					// Waits at most three seconds, then marks the checker Stopped even if the
					// thread is still running.
					_checkThread.Join(3000);
				}
				catch { }
			}
			_state = CheckState.Stopped;
			_checkThread = null;
		}

		public void StopCheckAsync()
		{
			_stopCheck = true;
			_state = CheckState.Stopped;
		}

		public void StartCheckAsync(ISentenceUpdater sentenceUpdater)
		{
			_sentenceUpdater = sentenceUpdater;
			StartCheckAsync((XSentence)null);
		}

		private void StartCheckAsync(XSentence sentenceToContinue)
		{
			try
			{
				_state = CheckState.Checking;
				_checkThread = new Thread(Check);
				_checkThread.IsBackground = true;
				_checkThread.Priority = ThreadPriority.Lowest;
				_stopCheck = false;

				if (sentenceToContinue != null)
				{
					_sentenceList.MoveToSentence(sentenceToContinue);
				}
				_checkThread.Start(sentenceToContinue);			
			}
			catch (Exception ex)
			{
				XErrorManager.Instance.ShowError(ex);				
			}
		}

		public event EventHandler NoNewMistakesFound;

		private void CheckSentence(XSentence s)
		{
			List<XMistake> mistakes = s.Check(_genre);
			if (NeedStop()) return;

			// A null result skips the update and leaves _newMistakesFound unchanged, but the
			// sentence still counts against the recheck budget.
			if (mistakes != null)
			{
				_newMistakesFound = true;
				_sentenceUpdater.UpdateMistakes(s, mistakes, _mistakes);
			}
			DecrementSentencesCount();
		}

		private void ContinueCheck(XSentence s)
		{
			while (s != null)
			{
				if (NeedStop()) return;

				CheckSentence(s);
				if (NeedStop()) return;

				s = _sentenceUpdater.GetNext(_sentenceList);
				// A sentence not yet in the list is inserted after the cursor and becomes current,
				// so the list grows as checking proceeds.
				if (s != null && !_sentenceList.Contains(s))
				{
					_sentenceList.InsertAfterCurrent(s);
					_sentenceList.Next();
				}
			}
		}

		private void Check(object sentenceToContinue)
		{
			try
			{
				XSentence s = (XSentence)sentenceToContinue;
			
				while (!NeedStop())
				{
					if (s == null)
					{
						// The flag is reset only when starting story 1, so it covers a whole pass
						// over all stories.
						if (_storyIndex == 1)
						{
							_newMistakesFound = false;
						}

						_sentenceList = _sentences[_storyIndex];
						_sentenceList.ResetToFirst();
						if (NeedStop()) return;

						s = _sentenceUpdater.GetFirstSentence(_storyIndex, _sentenceList);						
						if (NeedStop()) return;
						
						// If the updater's first sentence is not the list head, it is prepended;
						// the reset then starts checking from it.
						if (s != null && s != _sentenceList.First)
						{
							_sentenceList.AddToLeft(s);
						}
						
						_sentenceList.ResetToFirst();
						s = _sentenceList.First;
					}

					ContinueCheck(s);
					s = null;
					if (NeedStop()) return;

					_storyIndex = _sentenceUpdater.GetNextStoryIndex(_storyIndex);
					if (NeedStop()) return;

					// The event fires after a full pass with no mistakes, when the updater returns
					// to story 1, and only in normal Checking mode.
					if (!_newMistakesFound && _storyIndex == 1 && 
						_state == CheckState.Checking && NoNewMistakesFound != null)
					{
						NoNewMistakesFound(this, EventArgs.Empty);
					}
				}
			}
			catch (Exception ex)
			{
				XErrorManager.Instance.ShowError(ex);
			}
			finally
			{
				_state = CheckState.Stopped;
			}
		}

		public XMistakes Mistakes
		{
			get { return _mistakes; }
		}

		public string GetDebugInfo()
		{
			lock (this)
			{
				XSentenceList sentenceList = Sentences[1];
				return sentenceList.ToString();
			}
		}

		private void DecrementSentencesCount()
		{
			// For example, with a budget of 3 the count goes 2, 1, 0, and the third checked
			// sentence sets the stop flag.
			if (_sentencesCount > 0)
			{
				_sentencesCount--;
				if (_sentencesCount <= 0)
				{
					_stopCheck = true;
				}
			}
		}

		public void Recheck(XSentence s, ISentenceUpdater sentenceUpdater)
		{			
			_sentenceList = Sentences[s.StoryIndex];
			_storyIndex = s.StoryIndex;
			// The cursor goes to the sentence before s, or to position s.Index - 1 if s is not in
			// the list, so the three-sentence budget starts there.
			if (_sentenceList.MoveToSentence(s))
			{
				_sentenceList.GoPrev();
			}
			else
			{
				_sentenceList.MoveToIndex(s.Index - 1);
			}

			var saveUpdater = _sentenceUpdater;
			_sentenceUpdater = sentenceUpdater;
			_state = CheckState.Rechecking;
			_sentencesCount = 3;
			_stopCheck = false;			

			// If the cursor is on the list head, Check(null) restarts the story through
			// GetFirstSentence.
			if (_sentenceList.Current == _sentenceList.First)
			{
				Check(null);
			}
			else
			{
				Check(_sentenceList.Current);
			}

			// Restores the unlimited count and the original updater after the synchronous recheck.
			_sentencesCount = -1;
			_sentenceUpdater = saveUpdater;
		}

		private bool NeedStop()
		{
			// During a recheck, an empty current list also ends the check.
			return _stopCheck || (_state == CheckState.Rechecking && _sentenceList.IsEmpty());
		}

	}
}
