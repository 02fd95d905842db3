using qualelia;
using qualelia.Client;
using qualelia.HD.Common;
using Xunit;

public class DialogsClientRightsTests
{
    // Two users with different rights, one on each server: the client grants a right only when both give it.
    // Logging on to the HD server with a domain name (DOMAIN\user) makes an AD user of that domain, with
    // every right until the HD server reports the real ones.
    [Fact]
    public void ClientRightsNeedBothServers()
    {
        var rights = new UserRight();
        rights.SetPdaRights(new cytaRioUser("operator", 0, PdaClientRightsFlag.CloseClient | PdaClientRightsFlag.ChangeLayout));
        rights.SetHdRights(new PdaClientUser("operator") { ClientRights = PdaClientRightsFlag.CloseClient | PdaClientRightsFlag.SendManualTriggers });
        Assert.True(rights.HasRight(PdaClientRightsFlag.CloseClient));
        Assert.False(rights.HasRight(PdaClientRightsFlag.ChangeLayout));
        Assert.False(rights.HasRight(PdaClientRightsFlag.SendManualTriggers));

        rights.SetHdRights(new ServerInfo("127.0.0.1", 9180) { UserName = @"PLANT\anna" });
        var user = Assert.IsType<PdaClientADUser>(rights.HdUserRights);
        Assert.Equal("PLANT", user.Domain);
        Assert.Equal("anna", user.UserName);
        Assert.True(rights.HasRight(PdaClientRightsFlag.ChangeLayout));
    }
}
