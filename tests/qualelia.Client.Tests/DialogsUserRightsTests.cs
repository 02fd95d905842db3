using System;
using System.Reflection;
using qualelia;
using qualelia.User.Forms;
using Xunit;

public class DialogsUserRightsTests
{
    // Two users with different rights: the rights page shows the first one's, copies them as text and
    // pastes them on the second one; a pasted text that is no rights text is refused and changes nothing.
    [Fact]
    public void RightsOfOneUserGoToAnother()
    {
        var operatorUser = new cytaRioUser("operator", PdaServerRightsFlag.UserAdministration,
            PdaClientRightsFlag.CloseClient | PdaClientRightsFlag.ChangePassword);
        var viewer = new cytaRioUser("viewer", 0, PdaClientRightsFlag.SwitchBetweenLayouts);
        var provider = new PdaUserManagementProvider(() => null);
        Type type = typeof(qualelia.Client.LoadAddressBooksForm).Assembly.GetType("qualelia.Client.PdaUserRightsControl");
        using (var page = (IDisposable)Activator.CreateInstance(type, provider))
        {
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            MethodInfo serialize = type.GetMethod("SerializeRights", flags);
            MethodInfo deserialize = type.GetMethod("DeserializeRights", flags);
            type.GetMethod("SetUser").Invoke(page, new object[] { new PdaUserManagementProvider.PdaUser(operatorUser) });
            string rights = (string)serialize.Invoke(page, null);

            type.GetMethod("SetUser").Invoke(page, new object[] { new PdaUserManagementProvider.PdaUser(viewer) });
            Assert.False((bool)deserialize.Invoke(page, new object[] { "<Layout><PdaServerRights>1</PdaServerRights></Layout>" }));
            Assert.Equal(PdaClientRightsFlag.SwitchBetweenLayouts, viewer.ClientRights);
            Assert.True((bool)deserialize.Invoke(page, new object[] { rights }));
            Assert.Equal(PdaServerRightsFlag.UserAdministration, viewer.ServerRights);
            Assert.Equal(PdaClientRightsFlag.CloseClient | PdaClientRightsFlag.ChangePassword, viewer.ClientRights);
            Assert.True(viewer.HasRight(PdaClientRightsFlag.ChangePassword));
        }
    }
}
