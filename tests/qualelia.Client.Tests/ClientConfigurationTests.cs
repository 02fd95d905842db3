using System;
using System.IO;
using qualelia.Client;
using qualelia.Utility;
using Xunit;

public class ClientConfigurationTests
{
    // The server setting as the client keeps it in its configuration file (/config:): the address and port
    // come back as written; the password stays out of the file unless the user chose to save it, and a saved
    // one is written encrypted, not as plain text.
    [Fact]
    public void ServerSettingComesBackWithThePasswordOnlyWhenSaved()
    {
        string root = ClientPath.GetAbsolutePath("");
        string dir = Path.Combine(Path.GetTempPath(), "clientcfg" + Guid.NewGuid().ToString("N"));
        string file = Path.Combine(dir, "client.cfg");
        try
        {
            ClientConfiguration.SetConfigurationFileName(new[] { "/config:\"" + file + "\"" });
            Assert.Equal(file, ClientConfiguration.CfgFileName);

            var config = new ClientConfiguration();
            config.ServerInfo.Address = "127.0.0.1";
            config.ServerInfo.Password = "secret";
            ClientConfiguration.SavePasswordPda = false;
            Assert.True(config.WriteCfg());
            ServerInfo read = ClientConfiguration.ReadCfg().ServerInfo;
            Assert.Equal("127.0.0.1", read.Address);
            Assert.Equal(9170, read.PortNr);
            Assert.Equal("", read.Password);

            config.ServerInfo.Password = "secret";
            ClientConfiguration.SavePasswordPda = true;
            Assert.True(config.WriteCfg());
            Assert.DoesNotContain("secret", File.ReadAllText(file));
            Assert.Equal("secret", ClientConfiguration.ReadCfg().ServerInfo.Password);
        }
        finally
        {
            ClientConfiguration.SavePasswordPda = false;
            Profiler.WriteProfileBool("", "SavePassword", false);
            ClientPath.SetRootPath(root);
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }
    }
}
