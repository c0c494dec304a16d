// The PAC script host (ScriptHost.ProxyScriptHost) over the JScript engine stand-in (stubs/JScript), used as XProxy uses it.
using System;
using ScriptHost;
using Xunit;

public class ProxyScriptHostTests
{
    const string Pac = @"function FindProxyForURL(url, host) {
        if (isPlainHostName(host)) return ""DIRECT"";
        if (dnsDomainIs(host, "".corp.example"") && shExpMatch(url, ""http://intranet.*"")) return ""PROXY 127.0.0.1:3128"";
        return ""DIRECT"";
    }";

    static string FindProxy(string script, string url)
    {
        // A new host is made for each lookup. Close runs in finally, even when Start or the lookup
        // fails.
        ProxyScriptHost host = new ProxyScriptHost();
        try
        {
            host.Start(script);
            return host.FindProxyForUrl(new Uri(url));
        }
        finally
        {
            host.Close();
        }
    }

    [Fact]
    public void PacScriptAnswersThroughTheScriptHost()
    {
        Assert.Equal("PROXY 127.0.0.1:3128", FindProxy(Pac, "http://intranet.corp.example/page"));
        Assert.Equal("DIRECT", FindProxy(Pac, "http://www.other.example/"));
        Assert.Equal("DIRECT", FindProxy(Pac, "http://localhost/"));
    }

    [Fact]
    public void ScriptThatDoesNotCompileGivesNoAnswer()
    {
        // The script lacks its closing brace, and the lookup returns null instead of a proxy
        // string.
        Assert.Null(FindProxy("function FindProxyForURL(url, host) { return \"DIRECT\" ", "http://www.other.example/"));
    }
}
