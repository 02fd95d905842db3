using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using qualelia.IO;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The generic profile editor (the base of the profile editors of one profile type): it lists copies of the server's
// public profiles of its type, in the protection frame its editor embeds, and adds new profiles to the list only.
public class GenericProfileFormTests
{
    // An editor of process condition profiles whose editing area is a plain panel.
    class ProcessConditionProfiles : GenericProfileForm
    {
        readonly Panel area = new Panel { Dock = DockStyle.Fill };

        public ProcessConditionProfiles(ProfileManagerBase server)
            : base(ProfileBaseType.ProcessCondition, server, server, qualelia.Client.IoManager.ServerConnection.Instance, false) { }

        protected override Control CustomFrame => area;

        protected override void InitializeCustomControls()
        {
            Controls.Add(area);
            EmbedInProtectionFrame(area);
        }
    }

    [Fact]
    public void TheEditorListsCopiesOfTheServersProfilesOfItsTypeAndAddsNewOnesToTheListOnly()
    {
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            window.Show();
            ProfileManagerBase server = window.IoConfig.iocdh;
            var condition = new InspectraProcessConditionProfile { ProfileName = "condition", IsPublic = true };
            server.AddProfile(condition);
            server.AddProfile(new InspectraOrbitProfile { ProfileName = "orbit", IsPublic = true });
            using (var form = new ProcessConditionProfiles(server))
            {
                form.Show();
                Application.DoEvents();
                ProfileBase copy = Assert.Single(form.ProfileList);
                Assert.Equal("condition", copy.ProfileName);
                Assert.NotSame(condition, copy);
                Find<ToolStrip>(form, "toolStrip1").Items["addButtonItem"].PerformClick();
                Assert.Equal(2, form.ProfileList.Count);
                Assert.NotEqual("condition", form.ProfileList[1].ProfileName);
            }
            Assert.Single(server.GetInspectraProfiles(ProfileBaseType.ProcessCondition, false));
        }
    }

    // OK closes the editor on the selected profile, and its caller then gets the server's own instance of it.
    [Fact]
    public void OkGivesTheCallerTheServersInstanceOfTheSelectedProfile()
    {
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            window.Show();
            ProfileManagerBase server = window.IoConfig.iocdh;
            var condition = new InspectraProcessConditionProfile { ProfileName = "condition", IsPublic = true };
            server.AddProfile(condition);
            using (var form = new ProcessConditionProfiles(server))
            {
                form.Shown += (sender, e) =>
                {
                    Find<ListBox>(form, "listBox1").SelectedIndex = 0;
                    Find<Button>(form, "buttonOk").PerformClick();
                };
                form.ShowDialog();
                Assert.Same(condition, form.SelectedServerProfile);
            }
        }
    }
}
