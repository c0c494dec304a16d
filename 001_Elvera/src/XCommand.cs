/*
 * Wraps one Actions value as a command whose string form is that action's name.
 */
using System;

namespace Elvera
{
	public class XCommand
	{
		private Actions _action;

		public Actions Action
		{
			get { return _action; }
		}


		public XCommand(Actions action)
		{
			_action = action;
		}

		public override string ToString()
		{
			return _action.ToString();
		}
	}

}
