/*
 * Carries the inputs for a sentence-updater step, filled in through setters after construction.
 */
using System.Collections.Generic;

namespace Elvera
{
	public class XSentenceUpdaterCommand : XCommand
	{
		/// <summary>
		/// Defaults to 1 when the caller sets nothing.
		/// </summary>
		private int _storyTypeIndex = 1;

		/// <summary>
		/// The list, sentence and mistakes stay null until set.
		/// </summary>
		private XSentenceList _sentenceList;
		private XSentence _sentence;
		private List<XMistake> _mistakeList;

		public int StoryTypeIndex
		{
			get { return _storyTypeIndex;}
			set { _storyTypeIndex = value;}
		}

		public XSentenceList SentenceList
		{
			get { return _sentenceList; }
			set { _sentenceList = value;}
		}

		public XSentence Sentence
		{
			get { return _sentence; }
			set { _sentence = value;}
		}

		public List<XMistake> MistakeList
		{
			get { return _mistakeList; }
			set { _mistakeList = value;}
		}

		/// <summary>
		/// Only the action is set here; every other field keeps its default.
		/// </summary>
		public XSentenceUpdaterCommand(Actions action)
			: base(action)
		{
		}
	}
}
