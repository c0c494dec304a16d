using System;
using System.Collections.Generic;

namespace Ui2007.Office
{
	/// <summary>
	/// Attaches managed handlers to a COM task pane, which the runtime creates for the
	/// _CustomTaskPaneEvents_Event accessors of a COM object. Each handler gets its own sink,
	/// advised on the pane's connection point for _CustomTaskPaneEvents and unadvised when the
	/// handler is removed. A source without connection points that raises the events itself (a
	/// managed _CustomTaskPaneEvents_Event) gets the handlers directly.
	/// </summary>
	public sealed class _CustomTaskPaneEvents_EventProvider : _CustomTaskPaneEvents_Event, IDisposable
	{
		private IConnectionPointContainer _connectionPointContainer;
		private _CustomTaskPaneEvents_Event _events;
		private IConnectionPoint _connectionPoint;
		private List<_CustomTaskPaneEvents_SinkHelper> _sinkHelpers = new List<_CustomTaskPaneEvents_SinkHelper>();

		public _CustomTaskPaneEvents_EventProvider(object source)
		{
			_connectionPointContainer = source as IConnectionPointContainer;
			if (_connectionPointContainer == null)
			{
				_events = (_CustomTaskPaneEvents_Event)source;
			}
		}

		/// <summary>
		/// The connection point is looked up on the first Advise, by the GUID of the source
		/// interface.
		/// </summary>
		private void Advise(_CustomTaskPaneEvents_SinkHelper sink)
		{
			lock (this)
			{
				if (_connectionPoint == null)
				{
					Guid iid = typeof(_CustomTaskPaneEvents).GUID;
					_connectionPointContainer.FindConnectionPoint(ref iid, out _connectionPoint);
				}
				_connectionPoint.Advise(sink, out sink.m_dwCookie);
				_sinkHelpers.Add(sink);
			}
		}

		/// <summary>
		/// Unadvises the first sink that carries this handler.
		/// </summary>
		private void Unadvise(Predicate<_CustomTaskPaneEvents_SinkHelper> carriesHandler)
		{
			lock (this)
			{
				_CustomTaskPaneEvents_SinkHelper sink = _sinkHelpers.Find(carriesHandler);
				if (sink != null)
				{
					_sinkHelpers.Remove(sink);
					_connectionPoint.Unadvise(sink.m_dwCookie);
				}
			}
		}

		public event _CustomTaskPaneEvents_VisibleStateChangeEventHandler VisibleStateChange
		{
			add
			{
				if (_events != null)
				{
					_events.VisibleStateChange += value;
					return;
				}
				_CustomTaskPaneEvents_SinkHelper sink = new _CustomTaskPaneEvents_SinkHelper();
				sink.m_VisibleStateChangeDelegate = value;
				Advise(sink);
			}
			remove
			{
				if (_events != null)
				{
					_events.VisibleStateChange -= value;
					return;
				}
				Unadvise(s => s.m_VisibleStateChangeDelegate == value);
			}
		}

		public event _CustomTaskPaneEvents_DockPositionStateChangeEventHandler DockPositionStateChange
		{
			add
			{
				if (_events != null)
				{
					_events.DockPositionStateChange += value;
					return;
				}
				_CustomTaskPaneEvents_SinkHelper sink = new _CustomTaskPaneEvents_SinkHelper();
				sink.m_DockPositionStateChangeDelegate = value;
				Advise(sink);
			}
			remove
			{
				if (_events != null)
				{
					_events.DockPositionStateChange -= value;
					return;
				}
				Unadvise(s => s.m_DockPositionStateChangeDelegate == value);
			}
		}

		/// <summary>
		/// Unadvises every sink still advised.
		/// </summary>
		public void Dispose()
		{
			lock (this)
			{
				foreach (_CustomTaskPaneEvents_SinkHelper sink in _sinkHelpers)
				{
					_connectionPoint.Unadvise(sink.m_dwCookie);
				}
				_sinkHelpers.Clear();
			}
		}
	}
}
