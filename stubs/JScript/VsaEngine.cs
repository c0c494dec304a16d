// Stands in for the JScript/VSA engine (Microsoft.JScript.Vsa.VsaEngine): instead of compiling JScript .NET it
// turns the script into plain JavaScript, runs it in the Jint interpreter, and makes a .NET class for each class
// the script declares (see ScriptClass), so callers reach the script as they would a compiled one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Security.Policy;
using System.Text;
using System.Text.RegularExpressions;
using Acornima.Ast;
using Jint;
using Jint.Native;
using Microsoft.Vsa;

namespace Microsoft.JScript.Vsa
{
	public class VsaEngine
	{
		// JScript .NET type annotations: "name: Type" among a function's parameters, "): Type" after them, "var name: Type".
		private static readonly Regex FunctionHeader = new Regex(@"\bfunction(\s+\w+)?\s*\(([^)]*)\)(\s*:\s*[\w.\[\]]+)?");
		private static readonly Regex Annotation = new Regex(@"\s*:\s*[\w.\[\]]+");
		private static readonly Regex VarAnnotation = new Regex(@"\b(var\s+\w+)\s*:\s*[\w.\[\]]+");
		private static readonly Regex ClassHeader = new Regex(@"\bclass\s+(\w+)\s*\{");
		private static readonly Regex MethodHeader = new Regex(@"\Gfunction\s+(\w+)\s*\(([^)]*)\)");

		private readonly VsaItems m_Items = new VsaItems();
		private Prepared<Script> m_Script;
		private AssemblyBuilder m_Assembly;
		private Engine m_Jint;

		public string RootMoniker { get; set; }
		public string RootNamespace { get; set; }
		public IVsaSite Site { get; set; }
		// Kept only: the script runs in Jint, which gives it no way into .NET beyond the AppGlobal objects.
		public Evidence Evidence { get; set; }
		public VsaItems Items { get { return m_Items; } }
		public Assembly Assembly { get { return m_Assembly; } }

		public void InitNew()
		{
			m_Items.List.Clear();
		}

		// The JScript compiler's options (print, autoref, fast...) have no counterpart in Jint.
		public void SetOption(string name, object value)
		{
		}

		/// <summary>
		/// Parses the code items as one script and makes the .NET classes; false on a syntax error.
		/// </summary>
		public bool Compile()
		{
			StringBuilder source = new StringBuilder();
			foreach (IVsaItem item in m_Items.List)
				if (item.ItemType == VsaItemType.Code)
					source.Append(((IVsaCodeItem)item).SourceText).Append('\n');

			Dictionary<string, List<KeyValuePair<string, int>>> classes = new Dictionary<string, List<KeyValuePair<string, int>>>();
			try
			{
				m_Script = Engine.PrepareScript(ToJavaScript(source.ToString(), classes));
			}
			catch (ScriptPreparationException)
			{
				return false;
			}
			m_Assembly = MakeClasses(classes);
			return true;
		}

		/// <summary>
		/// Runs the script's global code, with each AppGlobal object and its public methods as globals.
		/// </summary>
		public void Run()
		{
			m_Jint = new Engine();
			foreach (IVsaItem item in m_Items.List)
			{
				if (item.ItemType != VsaItemType.AppGlobal)
					continue;
				object global = Site.GetGlobalInstance(item.Name);
				m_Jint.SetValue(item.Name, global);
				foreach (MethodInfo method in global.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (method.IsSpecialName)
						continue;
					Type[] types = method.GetParameters().Select(p => p.ParameterType).Concat(new[] { method.ReturnType }).ToArray();
					m_Jint.SetValue(method.Name, Delegate.CreateDelegate(System.Linq.Expressions.Expression.GetDelegateType(types), global, method));
				}
			}
			m_Jint.Execute(m_Script);
		}

		public void Close()
		{
			if (m_Jint != null)
				m_Jint.Dispose();
			m_Jint = null;
			m_Assembly = null;
		}

		internal JsValue Construct(string className)
		{
			return m_Jint.Evaluate("new " + className + "()");
		}

		internal object Call(JsValue instance, string method, object[] args)
		{
			return m_Jint.Invoke(instance.AsObject().Get(method), instance, args).ToObject();
		}

		/// <summary>
		/// Drops the type annotations and the "function" keyword of class methods; gathers each class's
		/// methods with their numbers of parameters.
		/// </summary>
		private static string ToJavaScript(string source, Dictionary<string, List<KeyValuePair<string, int>>> classes)
		{
			string script = FunctionHeader.Replace(source, m => "function" + m.Groups[1].Value + "(" + Annotation.Replace(m.Groups[2].Value, "") + ")");
			script = VarAnnotation.Replace(script, "$1");

			StringBuilder result = new StringBuilder(script);
			foreach (Match header in ClassHeader.Matches(script).Cast<Match>().Reverse())
			{
				List<KeyValuePair<string, int>> methods = new List<KeyValuePair<string, int>>();
				classes[header.Groups[1].Value] = methods;
				List<int> keywords = new List<int>();
				int depth = 0;
				for (int i = header.Index + header.Length; i < script.Length && depth >= 0; i++)
				{
					char c = script[i];
					if (c == '"' || c == '\'')
						i = script.IndexOf(c, i + 1);
					else if (c == '{')
						depth++;
					else if (c == '}')
						depth--;
					else if (depth == 0 && c == 'f' && !char.IsLetterOrDigit(script[i - 1]))
					{
						Match method = MethodHeader.Match(script, i);
						if (method.Success)
						{
							string parameters = method.Groups[2].Value.Trim();
							methods.Add(new KeyValuePair<string, int>(method.Groups[1].Value, parameters.Length == 0 ? 0 : parameters.Split(',').Length));
							keywords.Add(i);
						}
					}
					if (i < 0)
						break;
				}
				for (int k = keywords.Count - 1; k >= 0; k--)
					result.Remove(keywords[k], "function".Length);
			}
			return result.ToString();
		}

		/// <summary>
		/// Makes RootNamespace.ClassName deriving from ScriptClass, with a method taking and giving objects for
		/// each script method.
		/// </summary>
		private AssemblyBuilder MakeClasses(Dictionary<string, List<KeyValuePair<string, int>>> classes)
		{
			string prefix = string.IsNullOrEmpty(RootNamespace) ? "" : RootNamespace + ".";
			AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(prefix + "Script"), AssemblyBuilderAccess.Run);
			ModuleBuilder module = assembly.DefineDynamicModule(prefix + "Script");
			MethodInfo callScript = typeof(ScriptClass).GetMethod("CallScript", BindingFlags.Instance | BindingFlags.NonPublic);

			foreach (KeyValuePair<string, List<KeyValuePair<string, int>>> scriptClass in classes)
			{
				TypeBuilder type = module.DefineType(prefix + scriptClass.Key, TypeAttributes.Public | TypeAttributes.Class, typeof(ScriptClass));
				type.DefineDefaultConstructor(MethodAttributes.Public);
				foreach (KeyValuePair<string, int> method in scriptClass.Value)
				{
					Type[] parameters = Enumerable.Repeat(typeof(object), method.Value).ToArray();
					ILGenerator il = type.DefineMethod(method.Key, MethodAttributes.Public, typeof(object), parameters).GetILGenerator();
					il.Emit(OpCodes.Ldarg_0);
					il.Emit(OpCodes.Ldstr, method.Key);
					il.Emit(OpCodes.Ldc_I4, method.Value);
					il.Emit(OpCodes.Newarr, typeof(object));
					for (int i = 0; i < method.Value; i++)
					{
						il.Emit(OpCodes.Dup);
						il.Emit(OpCodes.Ldc_I4, i);
						il.Emit(OpCodes.Ldarg, i + 1);
						il.Emit(OpCodes.Stelem_Ref);
					}
					il.Emit(OpCodes.Call, callScript);
					il.Emit(OpCodes.Ret);
				}
				type.CreateType();
			}
			return assembly;
		}
	}
}
