using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class GainOffsetTests
{
    // The gain/offset dialog (GainOffsetForm, iomo) turns two points entered for an analog signal into its scaling.
    [Fact]
    public void TwoPointsGiveTheSignalsGainAndOffset()
    {
        var signal = new iocbap { X1 = 0, X2 = 10 };
        using (var form = new GainOffsetForm(signal))
        {
            ((CheckBox)form.Controls.Find("ckSym", true)[0]).Checked = false;
            form.Controls.Find("tbY1", true)[0].Text = "1";
            form.Controls.Find("tbY2", true)[0].Text = "21";
            typeof(GainOffsetForm).GetMethod("btOk_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
            Assert.Equal(2, signal.ScaleGain, 6);
            Assert.Equal(1, signal.ScaleOffset, 6);
        }
    }
}
