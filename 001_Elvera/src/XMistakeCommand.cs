/*
 * Carries one mistake and an action, with a replacement and callback that can be set later.
 */
using System;

namespace Elvera
{
	public class XMistakeCommand : XCommand
	{
		private XMistake _mistake;
		private string _replacement;
		private Action<XMistake> _callBack;

		public XMistake Mistake
		{
			get { return _mistake; }
		}

		public string Replacement
		{
			get { return _replacement; }
			set { _replacement = value; }
		}

		public Action<XMistake> CallBack
		{
			get { return _callBack; }
			set { _callBack = value; }
		}

		/// <summary>
		/// The mistake is fixed here; the action comes from the caller, not a fixed value.
		/// </summary>
		public XMistakeCommand(XMistake mistake, Actions action)
			: base(action)
		{
			_mistake = mistake;
		}
	}
}
