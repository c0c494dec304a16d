using System;
using Microsoft.Vsa;

namespace ScriptHost
{
	/// <summary>
	/// Site of the proxy script engine: gives the engine the object behind the "__ScriptObjectModel" AppGlobal
	/// item, whose methods are the PAC helper functions the script calls.
	/// </summary>
	public class VsaEngineSite : IVsaSite
	{
		public object GetGlobalInstance(string name)
		{
			if (name == "__ScriptObjectModel")
			{
				return new ScriptObjectModel();
			}
			return null;
		}
	}
}
