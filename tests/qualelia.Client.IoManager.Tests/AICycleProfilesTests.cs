using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.Data;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The AI cycle profile dialog edits copies of the manager's AI cycle profiles: a profile made there and OK'd is in
// the manager beside the one it had.
public class AICycleProfilesTests
{
    [Fact]
    public void AnAICycleProfileMadeInTheDialogIsInTheManager()
    {
        var manager = new IoProfileManager();
        ProfileBase first = ProfileBase.CreateProfile(true, ProfileBaseType.CycleAI);
        manager.AddProfile(first);
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null)) // the expression editors' functions
        using (var form = new InspectraEditAICycleProfilesForm(new InspectraEditAICycleProfilesFormContext(), manager, new InspectraPropProfiles(window.IoConfig), false))
        {
            window.Show();
            form.Show();
            Assert.Single(Find<ListBox>(form, "listBox1").Items.Cast<ProfileBase>());
            Find<Button>(form, "newButton").PerformClick();
            Find<Button>(form, "buttonOk").PerformClick();
        }
        var profiles = manager.PublicProfiles.Where(p => p.ProfileType == ProfileBaseType.CycleAI).ToList();
        Assert.Equal(2, profiles.Count);
        Assert.Contains(first, profiles);
    }

    // A profile without a valid model shows its samples per cycle as a text in the grid's one-line text box: on one
    // line, as a line break there overruns libgdiplus's heap under Mono while the box measures its text.
    [Fact]
    public void TheGridShowsTheTextOfAProfileWithoutModelOnOneLine()
    {
        var manager = new IoProfileManager();
        manager.AddProfile(ProfileBase.CreateProfile(true, ProfileBaseType.CycleAI));
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null)) // the expression editors' functions
        using (var form = new InspectraEditAICycleProfilesForm(new InspectraEditAICycleProfilesFormContext(), manager, new InspectraPropProfiles(window.IoConfig), false))
        {
            window.Show();
            form.Show();
            string text = Find<TextBox>(Find<PropertyGrid>(form)).Text;
            Assert.StartsWith("That ONNX", text);
            Assert.DoesNotContain("\n", text);
        }
    }
}
