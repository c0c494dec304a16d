/*
 * Holds pending commands in order, with AddFirst to jump the queue and NextCommand to take the
 * head.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Elvera
{
	public class XCommands
	{
		private LinkedList<XCommand> _commands = new LinkedList<XCommand>();

		public void AddLast(XCommand cmd)
		{
			_commands.AddLast(cmd);
		}

		public void AddFirst(XCommand cmd)
		{
			_commands.AddFirst(cmd);
		}

		/// <summary>
		/// Removes and returns the head command; returns null when the list is empty.
		/// </summary>
		public XCommand NextCommand()
		{
			LinkedListNode<XCommand> node = _commands.First;

			if (node != null)
			{
				_commands.RemoveFirst();
				return node.Value;
			}

			return null;
		}

		/// <summary>
		/// Keeps only commands with the given action, in their original order.
		/// </summary>
		public void RemoveCommandsExcept(Actions commandAction)
		{
			LinkedListNode<XCommand> cmd = _commands.First;

			while (cmd != null)
			{
				if (cmd.Value.Action != commandAction)
				{
					// Next is saved first because a removed node is detached and its Next becomes
					// null.
					var next = cmd.Next;
					_commands.Remove(cmd);
					cmd = next;
				}
				else
				{
					cmd = cmd.Next;
				}
			}
		}

		public void Clear()
		{
			_commands.Clear();
		}

		/// <summary>
		/// Joins each command's text with a space after every one, trailing space included.
		/// </summary>
		public override string ToString()
		{
			StringBuilder str = new StringBuilder();

			for (LinkedListNode<XCommand> cmd = _commands.First; cmd != null; cmd = cmd.Next)
			{
				str.Append(cmd.Value.ToString());
				str.Append(" ");
			}

			return str.ToString();
		}
	}
}
