/*
 * Compiles and runs a user-supplied JScript proxy function, FindProxyForURL, under a restricted
 * security policy. SetSecurityPolicy installs a domain policy in which code carrying the private
 * sandbox evidence gets only execution rights. Start prepends a fixed starter script to the body,
 * compiles it with that evidence, runs it and creates an instance of the generated entry class.
 * FindProxyForUrl then calls that instance through reflection, and Close shuts the engine down.
 * The engine and entry-point fields are the state shared across these calls, and all of them
 * assume Start has run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Vsa;
using Microsoft.JScript.Vsa;
using System.Reflection;
using System.Security;
using System.Security.Policy;
using System.Security.Permissions;
using System.Web.Hosting;
using Elvera;

namespace ScriptHost
{
	public partial class ProxyScriptHost : MarshalByRefObject
	{
		/// <summary>
		/// Created in Start and closed by Close; Close fails if Start never ran, because this field
		/// stays null until then.
		/// </summary>
		private VsaEngine m_JScriptEngine;
		/// <summary>
		/// Instance of the generated entry class; stays null if compilation fails, which makes
		/// FindProxyForUrl return null.
		/// </summary>
		private object m_ScriptEntryPoint;

		/// <summary>
		/// Placed before the script body: isPlainHostName forwards to the __ScriptObjectModel
		/// global, and the entry class wraps the body's FindProxyForURL, converting its result with
		/// String(), so the body must define FindProxyForURL.
		/// </summary>
		private const string StarterCode = @"function isPlainHostName(hostName: String): Boolean { 
							return __ScriptObjectModel.isPlainHostName(hostName); 
						}
						class __ScriptEntryPoint { 
							function ExecuteFindProxyForURL(url, host): String { 
								return String(FindProxyForURL(url, host)); 
							} 
						}
						";

		/// <summary>
		/// A null lease means the object lives as long as its domain, so a proxy held across a
		/// domain boundary does not expire.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>
		/// Carries no data; only its presence in host evidence matters, as tested by
		/// SandboxMembershipCondition.Check.
		/// </summary>
		[Serializable]
		private class SandboxEvidence
		{
		}


		[Serializable]
		private class SandboxMembershipCondition : IMembershipCondition
		{
			/// <summary>
			/// Walks only host evidence and returns true on the first SandboxEvidence; evidence
			/// without one falls through to false.
			/// </summary>
			public bool Check(Evidence engineEvidence)
			{
				System.Collections.IEnumerator hostEnum = engineEvidence.GetHostEnumerator();

				while (hostEnum.MoveNext())
				{
					if (hostEnum.Current is SandboxEvidence)
					{
						return true;
					}
				}

				return false;
			}

			/// <summary>
			/// The condition holds no state, so a new instance is a complete copy.
			/// </summary>
			public IMembershipCondition Copy()
			{
				return new SandboxMembershipCondition();
			}

			public void FromXml(SecurityElement securityElement)
			{
			}

			public void FromXml(SecurityElement securityElement, PolicyLevel policyLevel)
			{
			}

			public SecurityElement ToXml()
			{
				return null;
			}

			public SecurityElement ToXml(PolicyLevel policyLevel)
			{
				return null;
			}
		}

		/// <summary>
		/// Picks the overload by the runtime types of the arguments, so args and each element must
		/// be non-null; a null target or name returns null, which FindProxyForUrl relies on before
		/// Start succeeds.
		/// </summary>
		private static object CallMethod(object targetObject, string name, object[] args)
		{
			if (targetObject == null || name == null)
			{
				return null;
			}

			Type targetType = targetObject.GetType();

			Type[] argTypes = new Type[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				argTypes[i] = args[i].GetType();
			}

			MethodInfo method = targetType.GetMethod(name,
				BindingFlags.CreateInstance |
				BindingFlags.InvokeMethod |
				BindingFlags.Instance |
				BindingFlags.NonPublic |
				BindingFlags.Public,
				Type.DefaultBinder, argTypes, null);

			return method.Invoke(targetObject, args);
		}

		/// <summary>
		/// Code with SandboxEvidence matches the sandboxed group and gets Execution only, unioned
		/// with the root's Nothing; all other code skips it, matches the full-trust group, and gets
		/// FullTrust.
		/// </summary>
		public void SetSecurityPolicy()
		{
			NamedPermissionSet permissions = new NamedPermissionSet("SANDBOX", PermissionState.None);
			permissions.AddPermission(new SecurityPermission(SecurityPermissionFlag.Execution));
			PolicyLevel sandbox = PolicyLevel.CreateAppDomainLevel();

			sandbox.AddNamedPermissionSet(permissions);

			NamedPermissionSet nothingNPS = sandbox.GetNamedPermissionSet("Nothing");
			NamedPermissionSet fullTrust = sandbox.GetNamedPermissionSet("FullTrust");

			PolicyStatement sandboxedPS = new PolicyStatement(permissions);
			PolicyStatement nothingPS = new PolicyStatement(nothingNPS);
			PolicyStatement fullTrustPS = new PolicyStatement(fullTrust);

			SandboxMembershipCondition sandboxCondition = new SandboxMembershipCondition();
			AllMembershipCondition allCondition = new AllMembershipCondition();

			// A first-match group grants its own set, Nothing, together with the set of only the
			// first child that matches.
			FirstMatchCodeGroup group = new FirstMatchCodeGroup(allCondition, nothingPS);

			UnionCodeGroup sandboxedGroup = new UnionCodeGroup(sandboxCondition, sandboxedPS);
			UnionCodeGroup fullTrustGroup = new UnionCodeGroup(allCondition, fullTrustPS);

			// The sandboxed group must be added first: the full-trust group matches all code, so
			// placed first it would also grant full trust to the script.
			group.AddChild(sandboxedGroup);
			group.AddChild(fullTrustGroup);
			sandbox.RootCodeGroup = group;

			AppDomain.CurrentDomain.SetAppDomainPolicy(sandbox);
		}


		public void Start(String ScriptBody)
		{
			m_JScriptEngine = new VsaEngine();
			m_JScriptEngine.RootMoniker = "com.elvera://OfficeAddIn";
			m_JScriptEngine.Site = new VsaEngineSite();

			m_JScriptEngine.InitNew();
			// Must match the namespace in the assem.GetType call below, or that lookup fails.
			m_JScriptEngine.RootNamespace = "__ProxyScriptSample";

			// Turn off debugging information and other compilation options. 
			m_JScriptEngine.SetOption("print", false);
			m_JScriptEngine.SetOption("autoref", false);
			m_JScriptEngine.SetOption("fast", false);

			// SandboxEvidence is used so that the 
			// script is compiled into a sandbox.
			Evidence hostEvidence = new Evidence();
			// The SandboxEvidence host entry makes the compiled script match the sandboxed code
			// group from SetSecurityPolicy.
			hostEvidence.AddHost(new Zone(SecurityZone.Intranet));
			hostEvidence.AddHost(new SandboxEvidence());
			m_JScriptEngine.Evidence = hostEvidence;

			// Add the entry point object code to the front of the specified script body. 
			StringBuilder sb = new StringBuilder();
			sb.Append(StarterCode);
			sb.Append(ScriptBody);

			// Add the script body. 
			IVsaCodeItem codeItem = (m_JScriptEngine.Items.CreateItem("SourceText",
				VsaItemType.Code, VsaItemFlag.None) as IVsaCodeItem);
			// The combined text is starter code followed by the body, so the body can call
			// isPlainHostName and must supply FindProxyForURL.
			codeItem.SourceText = sb.ToString();

			// Add an object to expose to the JScript script. 
			m_JScriptEngine.Items.CreateItem("__ScriptObjectModel", VsaItemType.AppGlobal,
				VsaItemFlag.None);

			// Compile the script
			bool bCompiled = m_JScriptEngine.Compile();
			// A failed compile raises nothing here; the entry point stays null and later lookups
			// return null.
			if (bCompiled)
			{
				// Run the compiled script
				m_JScriptEngine.Run();

				Assembly assem = m_JScriptEngine.Assembly;

				// Get the entry point class for the generated script code
				Type ScriptEntryPointType = assem.GetType("__ProxyScriptSample.__ScriptEntryPoint");

				// Create an instance of the entry point class
				m_ScriptEntryPoint = Activator.CreateInstance(ScriptEntryPointType);

				CallMethod(m_ScriptEntryPoint, "SetEngine", new object[] { m_JScriptEngine });
			}
		}

		/// <summary>
		/// Passes the full URL text and its host, for example the address of a page on example.org
		/// and "example.org"; any result that is not a string becomes null.
		/// </summary>
		public string FindProxyForUrl(Uri uri)
		{
			object result = CallMethod(m_ScriptEntryPoint, "ExecuteFindProxyForURL", new object[] { uri.ToString(), uri.Host }); 
			return result is String ? (String)result : null;
		}

		public void Close()
		{
			m_JScriptEngine.Close();
		}
	}
}
