using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using qualelia;
using qualelia.Client.IoManager.Tests;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.Sinumerik;
using Xunit;

public class s3b_SinumerikDiagnoseTests
{
    // The Sinumerik Diagnostics tab asks the server for the signals of the module's analog page and shows, one row
    // per signal, the value read or the error message the server reports.
    [Fact]
    public void AnalogPageShowsEachSignalsValueOrError()
    {
        var link = new iocals { iocag = new iocbap[] { new iocbap { Name = "Feed" }, new iocbap { Name = "Spindle" } } };
        var module = new SinumerikModule { ModuleNr = 5, Links = new[] { link } };
        using (var form = new Form())
        {
            var page = new SinumerikDiagnoseControl(null) { Dock = DockStyle.Fill };
            form.Controls.Add(page);
            form.Show();
            page.SetModule(module, SignalFilter.All);
            var requests = new List<DiagnoseRequest>();
            int interval = 0;
            page.AddDiagnoseRequests(new Slice2LinkProvider(), requests, ref interval);
            DiagnoseRequest request = requests.Single();
            Assert.Equal(DiagnoseRequestType.SinumerikSignals, request.RequestType);
            Assert.Equal(5, request.Id);
            Assert.Equal(0, request.Offset);

            page.UpdateDiagnose(new object[] { new[] {
                new SinumerikSignalInfo { Active = true, Name = "Feed", Value = 12.5 },
                new SinumerikSignalInfo { Active = true, Name = "Spindle", Error = 3, ErrorMsg = "no access" } } });
            var grid = (SinumerikDiagGrid)typeof(SinumerikDiagnoseControl).GetField("analogGrid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            var view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.Controls.OfType<GridControl>().Single().MainView;
            Assert.Equal(2, view.DataRowCount);
            Assert.Equal(12.5.ToString(), ((SinumerikDiagGrid.SinumerikReqInfo)view.GetRow(0)).Value);
            Assert.Equal("no access", ((SinumerikDiagGrid.SinumerikReqInfo)view.GetRow(1)).Value);
        }
    }
}
