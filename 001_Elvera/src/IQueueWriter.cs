/*
 * Declares the writing side of a disposable queue, which only adds items.
 */
using System;

namespace Elvera
{
	internal interface IQueueWriter<T> : IDisposable
	{
		void Enqueue(T data);
	}
}
