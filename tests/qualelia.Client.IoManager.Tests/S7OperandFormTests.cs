using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The S7 operand dialog (S7OperandEditForm; nothing in the window opens it yet) in insert mode hands each
// confirmed operand to its target and moves on to the next one, by the length of the chosen data type.
public class S7OperandFormTests
{
    class Collected : OperandTarget
    {
        public readonly List<string> Added = new List<string>();
        public void AddOperand(S7Operand operand) { Added.Add(operand.GetName() + " " + operand.GetDataTypeAsString()); }
    }

    [Fact]
    public void InsertModeAddsOperandAfterOperand()
    {
        var target = new Collected();
        using (var form = new S7OperandEditForm(target))
        {
            form.Show();
            Application.DoEvents();
            TextBox operand = Find<TextBox>(form, "tbOperand");
            ListBox areas = Find<ListBox>(form, "listOperand"), entries = Find<ListBox>(form, "listDBOperand");
            operand.Text = "DB5.DBW8";
            Assert.Equal("DB", areas.SelectedItem.ToString());
            Assert.Equal("DBW", entries.SelectedItem.ToString());
            Assert.Equal(5, Find<NumericUpDown>(form, "spAddress").Value);
            Assert.Equal(8, Find<NumericUpDown>(form, "spDBAddress").Value);
            Find<Button>(form, "btOk").PerformClick();
            Assert.Equal("DB5.DBW10", operand.Text);

            // Picking the double word entry and REAL, the next operand is four bytes on.
            entries.SelectedItem = S7OpTypes.All[20];
            Find<ComboBox>(form, "cbDataType").SelectedItem = S7OpTypes.CreateDataTypeItem((int)S7DataTypeEnum.REAL);
            Find<Button>(form, "btOk").PerformClick();
            Assert.Equal(new[] { "DB5.DBW8 WORD", "DB5.DBD10 REAL" }, target.Added);
            Assert.Equal("DB5.DBD14", operand.Text);

            // A bit of the inputs: the area list gives E, the bit counter wraps into the next byte.
            operand.Text = "E3.7";
            Assert.Equal("E", areas.SelectedItem.ToString());
            Find<Button>(form, "btOk").PerformClick();
            Assert.Equal("E4.0", form.Operand.GetName());
        }
    }

    // In the digital mode OK takes a bit area only, not a word; in the analog mode, as the S7 variable tree opens the
    // dialog for an analog grid, a word area is taken.
    [Fact]
    public void OkTakesTheAreaSizeOfTheMode()
    {
        using (var form = new S7OperandEditForm(new Collected()))
        {
            form.DataTypeMode = DataTypeMode.Digital;
            form.Show();
            Application.DoEvents();
            TextBox operand = Find<TextBox>(form, "tbOperand");
            Button ok = Find<Button>(form, "btOk");
            operand.Text = "MW4";
            Assert.False(ok.Enabled);
            operand.Text = "M4.1";
            Assert.True(ok.Enabled);

            form.DataTypeMode = DataTypeMode.Analog;
            operand.Text = "MW6";
            Assert.True(ok.Enabled);
        }
    }
}
