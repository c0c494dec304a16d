// Stands in for the JScript/VSA engine: base of the .NET classes that VsaEngine makes for the classes a script
// declares; each call goes to the same-named method of a script-side instance in Jint.
using Jint.Native;
using Microsoft.JScript.Vsa;

namespace Microsoft.JScript
{
	public abstract class ScriptClass
	{
		private VsaEngine m_Engine;
		private JsValue m_Instance;

		/// <summary>
		/// Binds the object to the engine that ran the script and creates its script-side instance.
		/// </summary>
		public void SetEngine(VsaEngine engine)
		{
			m_Engine = engine;
			m_Instance = engine.Construct(GetType().Name);
		}

		protected object CallScript(string method, object[] args)
		{
			return m_Engine.Call(m_Instance, method, args);
		}
	}
}
