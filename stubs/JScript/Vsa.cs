// Stands in for the JScript/VSA engine: the Microsoft.Vsa types (items, site) that ProxyScriptHost and VsaEngineSite use.
using System.Collections.Generic;

namespace Microsoft.Vsa
{
	public enum VsaItemType
	{
		AppGlobal,
		Code
	}

	public enum VsaItemFlag
	{
		None
	}

	public interface IVsaItem
	{
		string Name { get; }
		VsaItemType ItemType { get; }
	}

	public interface IVsaCodeItem : IVsaItem
	{
		string SourceText { get; set; }
	}

	/// <summary>
	/// The host's side of the engine: gives the object behind each AppGlobal item.
	/// </summary>
	public interface IVsaSite
	{
		object GetGlobalInstance(string name);
	}

	/// <summary>
	/// The items (code, global objects) added to an engine.
	/// </summary>
	public class VsaItems
	{
		internal readonly List<IVsaItem> List = new List<IVsaItem>();

		public IVsaItem CreateItem(string name, VsaItemType itemType, VsaItemFlag itemFlag)
		{
			VsaItem item = new VsaItem(name, itemType);
			List.Add(item);
			return item;
		}

		private class VsaItem : IVsaCodeItem
		{
			public VsaItem(string name, VsaItemType itemType)
			{
				Name = name;
				ItemType = itemType;
			}

			public string Name { get; private set; }
			public VsaItemType ItemType { get; private set; }
			public string SourceText { get; set; }
		}
	}
}
