using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;
using Xunit;

public class PNSnifferTests
{
    // The PROFINET sniffer panel asks for the sniffer status of its slot, shows a failed sniffer
    // in red, and clears everything when the answer is missing.
    [Fact]
    public void PanelShowsTheSnifferStatusOfItsSlot()
    {
        using (var panel = new PNDiagSnifferControl())
        {
            var requests = new List<DiagnoseRequest> { new DiagnoseRequest() };
            panel.FillDiagnosticsRequests(requests, 12);
            Assert.Equal(DiagnoseRequestType.SnifferStatusPN, requests[1].RequestType);

            panel.ProcessDiagnosticsResults(new object[] { null, new CPNSnifferStatus { Status = 0 } });
            TextBox status = (TextBox)typeof(PNDiagSnifferControl).GetField("textBoxStatus", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
            Assert.Equal(IOManagerResources.SnifferStatus0, status.Text);
            Assert.Equal(Color.Red, status.BackColor);

            panel.ProcessDiagnosticsResults(new object[1]);
            Assert.Equal("", status.Text);
        }
    }
}
