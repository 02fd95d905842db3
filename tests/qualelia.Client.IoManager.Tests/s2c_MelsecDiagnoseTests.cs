using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.Dynamic.Profinet;
using qualelia.IoConfiguration;
using Xunit;

public class s2c_MelsecDiagnoseTests
{
    // The Melsec module's diagnostics page (as the Melsec module page hands itself in) asks for the signals of
    // the shown tab of its module and shows the server's answer at its own place in the answers: the
    // operand in the address mode the Melsec pages use (X20 stored in decimal shows as X14 in hexadecimal),
    // the value with its unit. A module of another kind asks for nothing.
    [Fact]
    public void DiagnosticsAskForTheModuleAndShowTheOperandsInTheAddressMode()
    {
        var module = new iocakb { ModuleNr = 3 };
        module.Links = new[] { new iocals { iocc = iocahb.Input, iocag = new[] { new iocbap(), new iocbap() } } };
        iocaju mode = iocajv.ioca;
        iocajv.ioca = iocaju.Hexadecimal;
        try
        {
            using (var page = new iomjl())
            using (var diagnostics = new MelsecDiagnoseControl(page))
            {
                diagnostics.ShowConfigurationGroup(module, iocahb.Input);
                var requests = new List<DiagnoseRequest> { new DiagnoseRequest() };
                int timeout = 0;
                diagnostics.AddRequests(new qualelia.Client.IoManager.Tests.Slice2LinkProvider(), requests, ref timeout);
                Assert.Equal(2, requests.Count);
                Assert.Equal(DiagnoseRequestType.MelsecModDiag, requests[1].RequestType);
                Assert.Equal(3, requests[1].Id);
                Assert.Equal(0, requests[1].Offset);
                Assert.Equal(250, timeout);

                diagnostics.DiagnoseResponse(new object[] { null, new[] {
                    new CMelsecSignalInfo { Active = true, Name = "Start", OperandName = "X20", Type = DataType.Boolean, Value = 1 },
                    new CMelsecSignalInfo { Active = true, Name = "Level", OperandName = "D100", Type = DataType.Int16, Value = 42, Unit = "mm" } } });
                var view = (DevExpress.XtraGrid.Views.Grid.GridView)All(diagnostics).OfType<DevExpress.XtraGrid.GridControl>().First().MainView;
                Assert.Equal(2, view.DataRowCount);
                object start = view.GetRow(0), level = view.GetRow(1);
                Assert.Equal("X14", start.GetType().GetMethod("GetOperandName").Invoke(start, new object[] { page.AddressMode }));
                Assert.Equal("42 mm", level.GetType().GetProperty("Value").GetValue(level));

                var other = new List<DiagnoseRequest>();
                diagnostics.ShowConfigurationGroup(new iocalv { ModuleNr = 4 }, iocahb.Input);
                diagnostics.AddRequests(new qualelia.Client.IoManager.Tests.Slice2LinkProvider(), other, ref timeout);
                Assert.Empty(other);
            }
        }
        finally
        {
            iocajv.ioca = mode;
        }
    }

    static IEnumerable<Control> All(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
}
