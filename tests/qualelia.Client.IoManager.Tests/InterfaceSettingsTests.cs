using System.Windows.Forms;
using qualelia.IoConfiguration.qualeliaNetE;
using View.jallaNex;
using Xunit;

// The forms of these tests draw text through libgdiplus, which crashes when two test classes build
// forms at the same time: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class InterfaceSettingsTests
{
    // Editing a qualeliaNet-E connection's flags (the interface settings the I/O manager opens this
    // dialog for): each checkbox toggles its own bit, bits without a checkbox survive, and the
    // whole word is shown as eight hex digits.
    [Fact]
    public void ConnectionFlagsKeepBitsWithoutCheckbox()
    {
        using (var form = new qualeliaNetEConnFlagsForm())
        {
            form.Flags = INECFG_CFLAGS.INECFG_CFLAG_TIME_MASTER | (INECFG_CFLAGS)0x100;
            var master = (CheckBox)form.Controls.Find("ckTimeMaster", true)[0];
            var slave = (CheckBox)form.Controls.Find("ckTimeSlave", true)[0];
            var all = (TextBox)form.Controls.Find("tbAllFlags", true)[0];
            Assert.True(master.Checked);
            Assert.False(slave.Checked);
            Assert.Equal("00000104", all.Text);

            master.Checked = false;
            slave.Checked = true;

            Assert.Equal(INECFG_CFLAGS.INECFG_CFLAG_TIME_SLAVE | (INECFG_CFLAGS)0x100, form.Flags);
            Assert.Equal("00000102", all.Text);
        }
    }
}
