/*
 * Declares the reading side of a disposable queue: take one item, or release the reader.
 */
using System;

namespace Elvera
{
	internal interface IQueueReader<T> : IDisposable
	{
		T Dequeue();

		void ReleaseReader();
	}
}
