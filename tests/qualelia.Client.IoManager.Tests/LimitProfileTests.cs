using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared.PQU;
using qualelia.Client.IoManager;
using qualelia.Processing.SignalOperations;
using Xunit;

public class LimitProfileTests
{
    // A module's default limit profile is shown locked: its type and THD limit can't be changed.
    [Fact]
    public void ModuleDefaultProfileIsLocked()
    {
        using (var control = new LimitProfileControl())
        {
            control.SetLimitProfile(new Limitprofile("Default") { ModuleDefault = true });
            Assert.False(control.Controls.Find("comboLimitProfileType", true).Single().Enabled);
            Assert.True(((NumericUpDown)control.Controls.Find("numUpDownTHDValue", true).Single()).ReadOnly);
        }
    }

    // Editing a profile: the chosen type and THD limit go into the profile; a THD of 0 means "no limit" (-1).
    [Fact]
    public void EditedTypeAndThdLimitGoIntoTheProfile()
    {
        var profile = new Limitprofile("Mine");
        using (var control = new LimitProfileControl())
        {
            control.SetLimitProfile(profile);
            ((ComboBox)control.Controls.Find("comboLimitProfileType", true).Single()).SelectedItem = PQULimitProfileType.Fixed;
            var thd = (NumericUpDown)control.Controls.Find("numUpDownTHDValue", true).Single();
            thd.Value = 5;
            Assert.Equal(5, profile.iocn.iock);
            thd.Value = 0;
        }
        Assert.Equal(PQULimitProfileType.Fixed, profile.LimitProfileType);
        Assert.Equal(-1, profile.iocn.iock);
    }

    // The spin buttons of a locked profile's THD editor leave the profile's THD limit as it is.
    [Fact]
    public void LockedProfileKeepsItsThdLimit()
    {
        var profile = new Limitprofile("Default") { ModuleDefault = true, LimitProfileType = PQULimitProfileType.Fixed };
        profile.iocn.iock = 8;
        using (var control = new LimitProfileControl())
        {
            control.SetLimitProfile(profile);
            ((NumericUpDown)control.Controls.Find("numUpDownTHDValue", true).Single()).UpButton();
        }
        Assert.Equal(8, profile.iocn.iock);
    }
}
