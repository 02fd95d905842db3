using System.Collections.Generic;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Manager;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The PROFINET decoupling device's diagnose page (PNDiagMainControl; nothing in the window opens it yet) asks for the
// device's version after the requests before it and reads its answer at that place: the redundancy licence (bit 0)
// and the signal counts, which it clears when the device reports no analog inputs.
public class PNDiagMainTests
{
    [Fact]
    public void TheVersionAnswerAtItsOwnPlaceFillsThePage()
    {
        using (var page = new PNDiagMainControl())
        {
            var requests = new List<DiagnoseRequest> { new DiagnoseRequest() };
            page.AddDiagnoseRequests(requests, new CSensorDecouplingIp { IpAddress = "10.0.0.7" }, null);
            Assert.Equal(DiagnoseRequestType.PNDiagVersionInfo, requests[1].RequestType);

            page.ProcessDiagnoses(new object[] { new CPNDeviceVersionInfo(), new CPNDeviceVersionInfo { Licenses = 1, AnalogInMax = 64, AnalogInUsed = 3, DigitalOutMax = 32, DigitalOutUsed = 2 } });
            Assert.Equal("Redundancy S2", Find<TextBox>(page, "tbLic").Text);
            Assert.Equal("64", Find<TextBox>(page, "tbMaxAnalogIn").Text);
            Assert.Equal("2", Find<TextBox>(page, "tbConfDigitalOut").Text);

            page.ProcessDiagnoses(new object[] { null, new CPNDeviceVersionInfo { Licenses = 2, DigitalOutMax = 32 } });
            Assert.Equal("", Find<TextBox>(page, "tbLic").Text);
            Assert.Equal("", Find<TextBox>(page, "tbMaxDigitalOut").Text);
        }
    }
}
