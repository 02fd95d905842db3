using System.Reflection;
using System.Windows.Forms;
using qualelia.Plugins;
using Xunit;

public class MinMaxScalingTests
{
    static T Control<T>(Form form, string name)
    {
        return (T)typeof(MinMaxForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
    }

    // Two points typed in the min/max dialog set the signal's range: the line through (X1, Y1) and
    // (X2, Y2) taken at the ends of the physical range gives Min and Max.
    [Fact]
    public void TwoPointsSetTheSignalRange()
    {
        var signal = new iocbae { PhysicalMin = 0, PhysicalMax = 10 };
        using (var form = new MinMaxForm(signal))
        {
            form.Show();
            Control<CheckBox>(form, "ckSym").Checked = false;
            Control<TextBox>(form, "tbX1").Text = "2";
            Control<TextBox>(form, "tbX2").Text = "4";
            Control<TextBox>(form, "tbY1").Text = "20";
            Control<TextBox>(form, "tbY2").Text = "40";
            Control<Button>(form, "btOk").PerformClick();
            Assert.Equal(DialogResult.OK, form.DialogResult);
        }
        Assert.Equal(0, signal.Min, 6);
        Assert.Equal(100, signal.Max, 6);
        Assert.Equal(4, signal.X2);
    }
}
