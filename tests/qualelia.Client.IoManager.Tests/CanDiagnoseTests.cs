using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using qualelia;
using qualelia.Controls;
using Xunit;

public class CanDiagnoseTests
{
    static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    // The device's last-error reply: an 8-byte header (status first), then per bus 432 bytes and
    // 2048 COB records of 8 bytes (flags at +4, bit 7: error). The diagnose page lists the COBs the
    // unit uses and those in error; a used COB in error is highlighted.
    [Fact]
    public void LastErrorMarksTheCobsInErrorPerBus()
    {
        var unit = new IOCanDeviceUnit { IpAddress = "127.0.0.1" };
        unit.Links[0].CanVariables.Add(new IOCanVariableInput { Name = "speed", BusNr = 0, CobNr = 0x200 });
        unit.Links[0].CanVariables.Add(new IOCanVariableInput { Name = "torque", BusNr = 0, CobNr = 0x181 });
        unit.Links[0].CanOutputVariables.Add(new IOCanVariableOutput { Name = "setpoint", BusNr = 1, CobNr = 0x201 });

        byte[] reply = new byte[8 + 2 * (432 + 2048 * 8)];
        reply[0] = 17;
        reply[8 + 432 + 0x181 * 8 + 4] = 0x80;
        reply[8 + 432 + 2048 * 8 + 432 + 0x300 * 8 + 4] = 0x80;

        using (var control = new CanDiagnoseControl())
        {
            control.SetBrowser(unit);
            control.UpdateControlStatus(true, reply);

            CobControl[] cobs = Field<CobControl[]>(control, "m_cobControls");
            CobControl.Label[] bus0 = cobs[0].m_labels;
            Assert.Equal("0x181", bus0[0].Text);
            Assert.Equal(2, bus0[0].State);
            Assert.True(bus0[0].Highlighted);
            Assert.Equal("0x200", bus0[1].Text);
            Assert.Equal(0, bus0[1].State);
            Assert.False(bus0[1].Highlighted);
            Assert.False(bus0[2].InUse);

            CobControl.Label[] bus1 = cobs[1].m_labels;
            Assert.Equal("0x201", bus1[0].Text);
            Assert.Equal("0x300", bus1[1].Text);
            Assert.Equal(2, bus1[1].State);
            Assert.False(bus1[1].Highlighted);
            Assert.Equal(Color.Lime, Field<TextBox>(control, "m_statusTB").BackColor);

            // no answer: not connected, the labels of the error COBs go
            control.UpdateControlStatus(false, null);
            Assert.Equal(Color.DarkGray, Field<TextBox>(control, "m_statusTB").BackColor);
            Assert.Equal("0x200", bus0[1].Text);
            Assert.False(bus0[2].InUse);
            Assert.False(bus1[1].InUse);
        }
    }
}
