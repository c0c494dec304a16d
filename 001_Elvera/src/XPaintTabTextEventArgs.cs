/*
 * Holds the Graphics surface and tab index given at construction and exposes both read-only for a
 * tab-text painting event.
 */
using System;
using System.Drawing;

namespace Elvera
{
	public class XPaintTabTextEventArgs:EventArgs
	{
		Graphics _graphics;
		int _tabIndex;
		public Graphics Graphics
		{
			get { return _graphics; }
		}
		public int TabIndex
		{
			get { return _tabIndex; }
		}
		public XPaintTabTextEventArgs(Graphics g, int tabIndex)
		{
			_graphics = g;
			_tabIndex = tabIndex;
		}
	}
}
