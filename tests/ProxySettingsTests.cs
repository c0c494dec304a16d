/*
 * Each test writes an XProxy with Save to a temporary file and builds a new XProxy from that path.
 * The fields read back are compared with what was given.
 */
using System.IO;
using Elvera;
using Xunit;

// The proxy settings file: what FormProxy saves is what the next start reads back.
public class ProxySettingsTests
{
    static XProxy SaveAndLoad(XProxy proxy)
    {
        // GetTempFileName creates an empty file, which Save then fills. The file is removed in
        // finally.
        string path = Path.GetTempFileName();
        try
        {
            proxy.Save(path);
            return new XProxy(path);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void ManualProxyWithAuthenticationIsWrittenAndReadBack()
    {
        // The last argument is true here, and the password reads back. It is false in the next
        // test, where the password reads back empty.
        XProxy loaded = SaveAndLoad(new XProxy(ProxyMode.Manual, "127.0.0.1", "3128", "", true, "jane", "s3cret", "CORP", true));
        Assert.Equal(ProxyMode.Manual, loaded.Mode);
        Assert.Equal("127.0.0.1", loaded.Address);
        Assert.Equal("3128", loaded.Port);
        Assert.True(loaded.AuthentificationRequired);
        Assert.Equal("jane", loaded.Login);
        Assert.Equal("s3cret", loaded.Password);
        Assert.Equal("CORP", loaded.Domain);
    }

    [Fact]
    public void PasswordIsNotStoredUnlessRemembered()
    {
        // In Script mode the script address is kept, while the password is stored empty.
        XProxy loaded = SaveAndLoad(new XProxy(ProxyMode.Script, "", "", "http://127.0.0.1/proxy.pac", true, "jane", "s3cret", "", false));
        Assert.Equal(ProxyMode.Script, loaded.Mode);
        Assert.Equal("http://127.0.0.1/proxy.pac", loaded.ScriptAddress);
        Assert.Equal("", loaded.Password);
    }
}
