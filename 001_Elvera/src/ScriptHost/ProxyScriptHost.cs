using System;
using System.Windows.Forms;
using System.Security;
using System.Security.Policy;

namespace ScriptHost
{
    public partial class ProxyScriptHost : MarshalByRefObject
    {
    }
}
