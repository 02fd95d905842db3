using System.Linq;
using System.Windows.Forms;
using qualelia.Client.IoManager;
using qualelia.Processing.SignalOperations;
using qualelia.UCOUComm.DataTypeLimits;
using Xunit;

public class s1a_LimitProfileFormTests
{
    // The limit profile dialog edits copies: Clone of a module's default profile gives an editable
    // profile under a free name with the same limits, and OK hands the edited list to the manager.
    [Fact]
    public void ClonedDefaultProfileGoesToTheManagerOnOk()
    {
        var manager = new LimitProfileManager();
        var original = new Limitprofile("Default") { ModuleDefault = true };
        original.iocn.iock = 8;
        manager.LimitProfiles[original.Name] = original;
        using (var form = new LimitProfileForm(manager, false, original))
        {
            form.Show();
            Application.DoEvents();
            var toolStrip = (ToolStrip)form.Controls.Find("toolStrip1", true).Single();
            Assert.False(toolStrip.Items["deleteButtonItem"].Enabled);
            toolStrip.Items["cloneButtonItem"].PerformClick();
            ((Button)form.Controls.Find("buttonOk", true).Single()).PerformClick();
        }
        Assert.Equal(new[] { "Default", "LimitProfile1" }, manager.LimitProfiles.Keys.OrderBy(k => k).ToArray());
        Limitprofile clone = manager.LimitProfiles["LimitProfile1"];
        Assert.False(clone.ModuleDefault);
        Assert.Equal(8, clone.iocn.iock);
        Assert.NotSame(original, manager.LimitProfiles["Default"]);
    }
}
