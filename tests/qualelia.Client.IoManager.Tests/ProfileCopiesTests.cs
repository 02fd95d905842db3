using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.Data;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The Inspectra profile dialogs (cycle teach, cycle expert, AI cycle) share one list of copies: a copy whose profile
// others use is not deleted (a warning says so), an unused one is, and OK removes its profile; a close without OK
// after a change asks first, and the dialog stays open on Cancel, drops the change on No. Shown on the AI cycle one.
public class ProfileCopiesTests
{
    [Fact]
    public void AProfileInUseIsNotDeletedAnUnusedOneIs()
    {
        var manager = new IoProfileManager();
        ProfileBase used = ProfileBase.CreateProfile(true, ProfileBaseType.CycleAI), spare = ProfileBase.CreateProfile(true, ProfileBaseType.CycleAI);
        spare.ProfileName = used.ProfileName + "2";
        manager.AddProfile(used);
        manager.AddProfile(spare);
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null)) // the expression editors' functions
        {
            var group = new InspectraPropProfiles(window.IoConfig);
            var extra = new InspectraExtra();
            extra.FilledProfile.Profile = used;
            group.Inspectra.Add(extra);
            manager.Groups.Add(group);
            using (var form = new InspectraEditAICycleProfilesForm(new InspectraEditAICycleProfilesFormContext(), manager, group, false))
            {
                window.Show();
                form.Show();
                ListBox list = Find<ListBox>(form, "listBox1");
                list.SelectedIndex = 0;
                List<string> warnings = Answering(() => Find<Button>(form, "deleteButton").PerformClick(), "OK");
                Assert.Single(warnings);
                Assert.Equal(2, list.Items.Count);
                list.SelectedIndex = 1;
                Assert.Empty(Answering(() => Find<Button>(form, "deleteButton").PerformClick(), "OK"));
                Assert.Single(list.Items.Cast<ProfileBase>(), p => p.ProfileName == used.ProfileName);
                Find<Button>(form, "buttonOk").PerformClick();
            }
        }
        Assert.Equal(new[] { used }, manager.PublicProfiles.Where(p => p.ProfileType == ProfileBaseType.CycleAI));
    }

    [Fact]
    public void ACloseWithoutOkAfterAChangeAsksFirst()
    {
        var manager = new IoProfileManager();
        ProfileBase first = ProfileBase.CreateProfile(true, ProfileBaseType.CycleAI);
        manager.AddProfile(first);
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null)) // the expression editors' functions
        using (var form = new InspectraEditAICycleProfilesForm(new InspectraEditAICycleProfilesFormContext(), manager, new InspectraPropProfiles(window.IoConfig), false))
        {
            window.Show();
            form.Show();
            Find<Button>(form, "newButton").PerformClick();
            Assert.Single(Answering(() => Find<Button>(form, "button3").PerformClick(), "Cancel"));
            Assert.True(form.Visible);
            Assert.Single(Answering(() => Find<Button>(form, "button3").PerformClick(), "No"));
            Assert.False(form.Visible);
        }
        Assert.Equal(new[] { first }, manager.PublicProfiles.Where(p => p.ProfileType == ProfileBaseType.CycleAI));
    }

    /// <summary>Runs the action answering each message box it shows with the button of that text; returns their captions.</summary>
    private static List<string> Answering(Action action, string answer)
    {
        var captions = new List<string>();
        using (var timer = new Timer { Interval = 50 })
        {
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name.Contains("MessageBox"));
                if (box == null)
                    return;
                captions.Add(box.Text);
                All(box).OfType<Button>().First(b => b.Text.Replace("&", "") == answer).PerformClick();
            };
            timer.Start();
            action();
        }
        return captions;
    }
}
