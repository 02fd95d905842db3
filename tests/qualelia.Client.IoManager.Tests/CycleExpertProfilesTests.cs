/*
 * Two xUnit tests build a shared profile composite with cycle profiles, open the main window and
 * the cycle expert profiles form on it, click New or Delete and then OK, and read back which cycle
 * profiles the composite holds once both forms are disposed.
 */
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The cycle expert profile dialog edits copies of the shared cycle profiles: a profile made there and OK'd joins the
// shared profiles, the one it was opened with stays.
public class CycleExpertProfilesTests
{
    [Fact]
    public void ACycleProfileMadeInTheDialogJoinsTheSharedProfiles()
    {
        var shared = new ProfileComposite();
        ProfileBase first = ProfileBase.CreateProfile(true, ProfileBaseType.Cycle);
        shared.AddProfile(first);
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null)) // the expression editors' functions
        using (var form = new InspectraEditCycleExpertProfilesForm(new EditProfileManager(shared), null, new IoConfigFile(window.IoConfig), true, null))
        {
            window.Show();
            form.Show();
            // The list starts with just the one shared cycle profile, so the second profile
            // counted later can only come from New.
            Assert.Single(Find<ListBox>(form, "listBox1").Items.Cast<ProfileBase>());
            Find<Button>(form, "newButton").PerformClick();
            Find<Button>(form, "buttonOk").PerformClick();
        }
        // This is read after the using blocks end, so only what OK wrote back into the shared
        // composite is counted.
        var cycles = shared.PublicProfiles.Where(p => p.ProfileType == ProfileBaseType.Cycle).ToList();
        Assert.Equal(2, cycles.Count);
        Assert.Contains(first, cycles);
    }

    [Fact]
    public void ACycleProfileDeletedInTheDialogLeavesTheSharedProfiles()
    {
        var shared = new ProfileComposite();
        ProfileBase first = ProfileBase.CreateProfile(true, ProfileBaseType.Cycle);
        ProfileBase second = ProfileBase.CreateProfile(true, ProfileBaseType.Cycle);
        // The second profile gets a name that differs from the first's, so the two are not left
        // sharing one name.
        second.ProfileName = first.ProfileName + " 2";
        shared.AddProfile(first);
        shared.AddProfile(second);
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        using (var form = new InspectraEditCycleExpertProfilesForm(new EditProfileManager(shared), null, new IoConfigFile(window.IoConfig), true, null))
        {
            window.Show();
            form.Show();
            var list = Find<ListBox>(form, "listBox1");
            Assert.Equal(2, list.Items.Count);
            // Index 0 is the profile the test expects to be deleted, since the assertions below
            // require that only second remains.
            list.SelectedIndex = 0;
            Find<Button>(form, "deleteButton").PerformClick();
            Find<Button>(form, "buttonOk").PerformClick();
        }
        var cycles = shared.PublicProfiles.Where(p => p.ProfileType == ProfileBaseType.Cycle).ToList();
        Assert.Single(cycles);
        Assert.Contains(second, cycles);
    }
}
