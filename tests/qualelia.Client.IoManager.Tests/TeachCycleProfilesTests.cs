using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.Manager.IOManagerInspectra;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The cycle teach profile dialog edits copies of the manager's cycle teach profiles: a profile made there and OK'd
// is in the manager beside the one it had, and the open one-profile editors are told to show their profiles again.
public class TeachCycleProfilesTests
{
    [Fact]
    public void ACycleTeachProfileMadeInTheDialogIsInTheManager()
    {
        var manager = new ProfileManagerInternalForms();
        ProfileBase first = ProfileBase.CreateProfile(true, ProfileBaseType.CycleTeach);
        manager.AddProfile(first);
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null)) // the expression editors' functions
        {
            var other = new InspectraOneProfileEditorLogic(window.IoConfig);
            bool refreshed = false;
            other.ProfileRefreshed += (s, e) => refreshed = true;
            manager.Items.Add(other);
            using (var form = new InspectraEditTeachCycleProfilesForm(manager, new IocSession(window.IoConfig), new ConfigurationModule(), false, null, ConfigEditMode.Calculations))
            {
                window.Show();
                form.Show();
                Assert.Single(Find<ListBox>(form, "listBox1").Items.Cast<ProfileBase>());
                Find<Button>(form, "newButton").PerformClick();
                Find<Button>(form, "buttonOk").PerformClick();
            }
            Assert.True(refreshed);
        }
        var teach = manager.GetInspectraProfiles(ProfileBaseType.CycleTeach, includePsm2: true);
        Assert.Equal(2, teach.Count);
        Assert.Contains(first, teach);
    }
}
