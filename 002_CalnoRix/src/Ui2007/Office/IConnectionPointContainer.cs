/*
 * Declares the COM interface through which an object lists its connection points.
 */
using System;
using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("B196B284-BAB4-101A-B69C-00AA00341D07")]
	[ComImport]
	public interface IConnectionPointContainer
	{
		void EnumConnectionPoints(out IEnumConnectionPoints ppEnum);

		/// <summary>
		/// Finds the connection point for one event interface ID.
		/// </summary>
		void FindConnectionPoint([In] ref Guid riid, out IConnectionPoint ppCP);
	}
}
