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
    // The rights page's choice list in the AutoCloseOnInactivity bits sets the user's inactivity time, which
    // starts the client's idle close; Disabled clears it again.
    [Fact]
    public void InactivityChoiceSetsTheUsersCloseTime()
    {
        var user = new cytaRioUser("idle1", 0, PdaClientRightsFlag.ChangePassword);
        Type type = typeof(qualelia.Client.LoadAddressBooksForm).Assembly.GetType("qualelia.Client.PdaUserRightsControl");
        using (var page = (IDisposable)Activator.CreateInstance(type, new PdaUserManagementProvider(() => null)))
        {
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            type.GetMethod("SetUser").Invoke(page, new object[] { new PdaUserManagementProvider.PdaUser(user) });
            var permissions = (System.Collections.IEnumerable)typeof(qualelia.User.Forms.Controls.UserRightsControl).GetField("permissions", flags).GetValue(page);
            object autoClose = null;
            foreach (qualelia.User.Forms.Controls.Permission p in permissions)
                if (p.RightMask == (int)PdaClientRightsFlag.AutoCloseOnInactivity) autoClose = p;
            MethodInfo change = typeof(qualelia.User.Forms.Controls.UserRightsControl).GetMethod("ChangeValue", flags);
            change.Invoke(page, new[] { autoClose, (object)1024 });
            Assert.Equal(5, user.InactivityTimeout);
            Assert.True(user.HasRight(PdaClientRightsFlag.ChangePassword));
            change.Invoke(page, new[] { autoClose, (object)0 });
            Assert.Equal(0, user.InactivityTimeout);
        }
    }
}
