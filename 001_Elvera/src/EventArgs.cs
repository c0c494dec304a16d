using System;

namespace Elvera
{
	/// <summary>
	/// Carries one value of type T with an event.
	/// </summary>
	public class EventArgs<T> : EventArgs
	{
		T _data;
		public T Data
		{
			get { return _data; }
		}
		public EventArgs(T data)
		{
			_data = data;
		}
	}
}
