using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia;
using Xunit;

public class DialogsPrintTests
{
    // The print dialog: its margins show in the unit of the print settings (cm); switching the unit to inch
    // converts them (1 inch = 2.54 cm), and OK keeps the margins in hundredths of an inch with the new unit.
    [Fact]
    public void MarginsFollowTheUnit()
    {
        using (var form = new PrintForm())
        {
            form.Show();
            var left = (NumericUpDown)form.Controls.Find("udLeft", true).Single();
            var unit = (ComboBox)form.Controls.Find("comboUnit", true).Single();
            Assert.Equal(2.54m, left.Value);
            unit.SelectedIndex = (int)PrintUnit.Inch;
            Assert.Equal(1.00m, left.Value);
            left.Value = 0.5m;
            typeof(PrintForm).GetMethod("OnOkClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { null, EventArgs.Empty });
            Assert.Equal(PrintUnit.Inch, form.Settings.Unit);
            Assert.Equal(50, form.Settings.Margins.Left);
        }
    }
}
