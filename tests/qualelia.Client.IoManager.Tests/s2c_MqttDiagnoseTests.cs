using System;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using Xunit;

public class s2c_MqttDiagnoseTests
{
    // The MQTT diagnose grid lists a row per analog input signal of its module ("?" until answered); the
    // server's answer gives each row its topic, its last write and the messages a write took, and the
    // value with its unit; a longer answer adds rows.
    [Fact]
    public void GridShowsTheTopicsAndLastWritesOfTheAnswer()
    {
        var module = new iocalv { ModuleNr = 5 };
        module.Links = new[] { new iocals { iocc = iocahb.Input, iocag = new[] { new iocbap(), new iocbap() } } };
        using (var grid = new qualelia.Gui.MqttDiagGrid(false))
        {
            grid.SetSignalSet(module, false);
            var view = (DevExpress.XtraGrid.Views.Grid.GridView)All(grid).OfType<DevExpress.XtraGrid.GridControl>().Single().MainView;
            Assert.Equal(2, view.DataRowCount);
            Assert.Equal("?", Cell(view, 0, "Symbol"));

            var written = new DateTime(2026, 12, 14, 10, 30, 0, 250);
            grid.SetInfoArray(new[] {
                new CMqttSignalInfo { Active = true, Name = "Temp", Symbol = "plant/oven/temp", Type = DataType.Float, Value = 21.5f, Unit = "°C", LastWrite = written, MessagesPerWrite = 1 },
                new CMqttSignalInfo { Active = true, Name = "Speed", Symbol = "plant/belt/speed", Type = DataType.Float },
                new CMqttSignalInfo { Active = true, Name = "Level", Symbol = "plant/tank/level", Type = DataType.Float } });
            Assert.Equal(3, view.DataRowCount);
            Assert.Equal("plant/oven/temp", Cell(view, 0, "Symbol"));
            Assert.Equal("21.5 °C", Cell(view, 0, "Value"));
            Assert.Equal("2026-12-14 10:30:00.250", Cell(view, 0, "Timestamp"));
            Assert.Equal("1", Cell(view, 0, "MessagesPerWrite"));
        }
    }

    static object Cell(DevExpress.XtraGrid.Views.Grid.GridView view, int row, string property)
    {
        object item = view.GetRow(row);
        return item.GetType().GetProperty(property).GetValue(item);
    }

    static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
}
