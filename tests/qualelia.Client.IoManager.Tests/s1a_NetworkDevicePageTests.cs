using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using Xunit;

public class s1a_NetworkDevicePageTests
{
    // The FLEX device page asks the device on its diagnostic port for its versions and shows them
    // (the FPGA version as a BCD version text) with the name and description of its first module.
    [Fact]
    public void FlexDevicePageShowsTheVersionsTheDeviceAnswers()
    {
        var listener = new TcpListener(IPAddress.Loopback, 62101);
        listener.Start();
        string request = null;
        var device = new Thread(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                request = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                byte[] answer = Encoding.UTF8.GetBytes("<Diagnostic><DeviceVersion><VersionHW>B</VersionHW><VersionSW>v2.3</VersionSW>"
                    + "<SerialNumber>4711</SerialNumber><VersionFPGA>0x0102</VersionFPGA></DeviceVersion></Diagnostic>");
                stream.Write(answer, 0, answer.Length);
            }
        });
        device.Start();
        try
        {
            var config = new FlexModuleConfig { IpAddress = "127.0.0.1", Name = "Flex" };
            config.Modules.Add(new FlexSubModuleConfig { ModName = "AI 8", ModDescription = null });
            using (var page = new FlexGenericDiagControl())
            {
                page.CreateControl();
                page.SetNewConfig(config);
                TextBox firmware = (TextBox)page.Controls.Find("tbFwVer", true).Single();
                for (int i = 0; i < 200 && firmware.Text == ""; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.Equal("v2.3", firmware.Text);
                Assert.Equal("4711", page.Controls.Find("tbSerial", true).Single().Text);
                Assert.Equal(qualelia.Utility.TextHelper.CreateBCDVersionString("0x0102"), page.Controls.Find("tbFPGAVer", true).Single().Text);
                Assert.Equal("AI 8", page.Controls.Find("tbModName", true).Single().Text);
                Assert.Equal("?", page.Controls.Find("tbModDescr", true).Single().Text);
                Assert.True(page.Controls.Find("btRestartDevice", true).Single().Visible);
            }
            Assert.Contains("<Diagnostic />", request);
        }
        finally
        {
            device.Join(5000);
            listener.Stop();
        }
    }
}
