/*
 * Command that pairs a linked list of XPlagiarism items with a callback taking an int. Unlike the
 * highlight command, the caller chooses the action.
 */
using System;
using System.Collections.Generic;

namespace Elvera
{
	public class XPlagiarismCommand : XCommand
	{
		private LinkedList<XPlagiarism> _plagiarisms;
		private Action<int> _plagiarismCheckedCallback;


		public LinkedList<XPlagiarism> Plagiarisms
		{
			get { return _plagiarisms; }
		}


		public Action<int> PlagiarismCheckedCallback
		{
			get { return _plagiarismCheckedCallback; }
		}


		/// <summary>
		/// The list is stored by reference, so later changes the caller makes to it show through
		/// Plagiarisms.
		/// </summary>
		public XPlagiarismCommand(LinkedList<XPlagiarism> plagiarisms,
			Action<int> plagiarismCheckedCallback, Actions action)
			: base(action)
		{
			_plagiarisms = plagiarisms;
			_plagiarismCheckedCallback = plagiarismCheckedCallback;
		}
	}
}
