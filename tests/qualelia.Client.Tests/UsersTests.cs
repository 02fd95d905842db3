using System;
using System.Diagnostics;
using System.Linq;
using qualelia;
using qualelia.Client;
using qualelia.User.Forms;
using Xunit;

public class UsersTests
{
    // The user management (Security > Users) on the server the client is connected to: the administrator adds
    // two users and gives them different rights, and changes the operator's password. Another client then logs
    // on as the operator: the old password is refused, the new one gives the operator's rights; the viewer
    // may not edit the users.
    [Fact]
    public void AddedUsersLogOnWithTheirRights()
    {
        using (Process host = StandInServer.Start(out int port))
        {
            var admin = new ibaau(new ServerInfo("127.0.0.1", port));
            var other = new ibaau(new ServerInfo("127.0.0.1", port));
            try
            {
                Assert.True(admin.Connect(true));
                Assert.True(other.Connect(true));
                var users = new PdaUserManagementProvider(() => admin);
                Assert.True(users.StartEditing(null));
                var op = (PdaUserManagementProvider.PdaUser)users.AddUser("operator", "first");
                var viewer = (PdaUserManagementProvider.PdaUser)users.AddUser("viewer", "view");
                op.User.ClientRights = PdaClientRightsFlag.ChangeLayout | PdaClientRightsFlag.ChangePassword;
                viewer.User.ClientRights = PdaClientRightsFlag.SwitchBetweenLayouts;
                viewer.User.ServerRights = 0;
                users.UpdateUser(op.User);
                users.UpdateUser(viewer.User);
                users.ChangeUserPassword(op, "second");
                Assert.Equal(new[] { "admin", "operator", "viewer" }, users.GetUsers().Select(u => u.Name).ToArray());
                users.StopEditing();

                Assert.Throws<UnauthorizedAccessException>(() => other.LoginAsUser("operator", "first"));
                Assert.Equal("admin", other.GetLoggedOnUser().UserName);
                other.LoginAsUser("operator", "second");
                var rights = new UserRight();
                rights.SetPdaRights(other.GetLoggedOnUser());
                Assert.Equal("operator", rights.PdaUserRights.UserName);
                Assert.True(rights.HasRight(PdaClientRightsFlag.ChangeLayout));
                Assert.False(rights.HasRight(PdaClientRightsFlag.SwitchBetweenLayouts));

                other.LoginAsUser("viewer", "view");
                Assert.False(other.StartEditingUsers(0, out string refused));
                Assert.NotEmpty(refused);
            }
            finally
            {
                other.Disconnect();
                admin.Disconnect();
                if (!host.HasExited)
                    host.Kill();
            }
        }
    }
}
