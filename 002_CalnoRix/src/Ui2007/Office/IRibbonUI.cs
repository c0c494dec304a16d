/*
 * Declares the ribbon handle that redraws either all of the custom controls or one control by ID.
 */
using System;
using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	[Guid("000C03A7-0000-0000-C000-000000000046")]
	[ComImport]
	public interface IRibbonUI
	{
		void Invalidate();

		void InvalidateControl(string id);
	}
}
