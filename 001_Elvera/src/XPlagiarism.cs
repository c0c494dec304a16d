using System;

namespace Elvera
{
	/// <summary>
	/// One matched passage of a plagiarism check: Start and End index the checked text. The tags
	/// hold what the host marks the passage with (typed object, as the host's own types are
	/// internal to it).
	/// </summary>
	public class XPlagiarism
	{
		private int _start;
		private int _end;
		private string _text = "";
		private string _description = "";
		private object _mistakeTag;
		private object _sentenceTag;

		public int Start
		{
			get { return _start; }
			set { _start = value; }
		}

		public int End
		{
			get { return _end; }
			set { _end = value; }
		}

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		public object MistakeTag
		{
			get { return _mistakeTag; }
			set { _mistakeTag = value; }
		}

		public object SentenceTag
		{
			get { return _sentenceTag; }
			set { _sentenceTag = value; }
		}
	}
}
