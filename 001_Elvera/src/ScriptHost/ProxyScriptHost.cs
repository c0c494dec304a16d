using System;
using System.Windows.Forms;
using System.Security;
using System.Security.Policy;

namespace ScriptHost
{
    public partial class ProxyScriptHost : MarshalByRefObject
    {
        [Serializable]
        private class SandboxMembershipCondition : IMembershipCondition
        {
            // Sandboxed appdomain has to provide SandboxEvidence.
            public bool Check(Evidence engineEvidence)
            {
                foreach (object obj in engineEvidence)
                    if (obj is SandboxEvidence)
                        return true;
                return false;
            }
            public IMembershipCondition Copy() { return new SandboxMembershipCondition(); }
            public void FromXml(SecurityElement securityElement) { }
            public void FromXml(SecurityElement securityElement,
                PolicyLevel policyLevel) { }
            public SecurityElement ToXml() { return null; }
            public SecurityElement ToXml(PolicyLevel policyLevel) { return null; }
        }
    }
}
