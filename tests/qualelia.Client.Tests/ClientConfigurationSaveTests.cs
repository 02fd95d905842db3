using System;
using System.IO;
using qualelia.Client;
using qualelia.Utility;
using Xunit;

public class ClientConfigurationSaveTests
{
    // Saving the configuration with password saving off leaves the password out of the file only: the
    // running client keeps it for its next connection to the server.
    [Fact]
    public void SavingWithoutThePasswordKeepsItForTheRunningClient()
    {
        string root = ClientPath.GetAbsolutePath("");
        string dir = Path.Combine(Path.GetTempPath(), "clientcfg" + Guid.NewGuid().ToString("N"));
        try
        {
            ClientConfiguration.SetConfigurationFileName(new[] { "/config:\"" + Path.Combine(dir, "client.cfg") + "\"" });
            var config = new ClientConfiguration();
            config.ServerInfo.Password = "secret";
            ClientConfiguration.SavePasswordPda = false;
            Assert.True(config.WriteCfg());
            Assert.Equal("", ClientConfiguration.ReadCfg().ServerInfo.Password);
            Assert.Equal("secret", config.ServerInfo.Password);
        }
        finally
        {
            ClientPath.SetRootPath(root);
            ClientConfiguration.SetConfigurationFileName(new string[0]);
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }
    }
}
