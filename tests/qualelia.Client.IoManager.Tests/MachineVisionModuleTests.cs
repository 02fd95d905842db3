using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a machine vision module (ModuleType.MachineVisionIn, made as
// qualeliaMachineVisionModuleConfig) the machine vision module page, whose process tab (qualeliaMVServerConfigControl)
// chooses the server, program and exchange module the module takes its data from; a screen capture module
// (ModuleType.ScreenCam) gets the screen capture module page, which asks for its signals' values as screen capture
// requests and shows the answers as their values.
public class MachineVisionModuleTests
{
    class Provider : IDiagnoseProvider
    {
        public DiagnoseRequest[] Requests;
        public string GetLastDriverError() { return ""; }
        public int UpdateTime { get; set; }
        public void ClearRequests() { Requests = null; }
        public int SetRequests(DiagnoseRequest[] requests, int updateTime) { Requests = requests; return 5; }
        public void Advise(IDiagnoseEventHandler eventHandler) { }
        public void Unadvise(IDiagnoseEventHandler eventHandler) { }
        public byte[] ReadMemory(int id, int offset, int size) { return null; }
        public void WriteMemory(int id, int offset, byte[] data) { }
        public void ResetProcessor(int id) { }
    }

    [Fact]
    public void TheServerAndExchangeModuleOfTheProcessTabAreKeptInTheModule()
    {
        iocagx config = new iocagx();
        var module = Assert.IsType<qualeliaMachineVisionModuleConfig>(config.iocab(ModuleType.MachineVisionIn));
        module.HostAddress = "vision1";
        module.HostPortNr = 5000;
        module.ProgramName = "Sorting";
        config.iocz(module);
        iocals link = module.Links[0];
        string copy = Path.GetTempFileName();
        try
        {
            using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                var page = Assert.IsType<qualeliaMachineVisionModuleControl>(window.iomao(link).iopc());
                window.Controls.Add(page);
                ((iomid)page).iomax(module.ioce(link), module);
                Application.DoEvents();
                TextBox address = Find<TextBox>(page, "tbAddress");
                Assert.Equal("vision1", address.Text);
                Assert.Equal(5000, (int)Find<NumericUpDown>(page, "spPortNr").Value);
                address.Text = "vision2";
                Find<ComboBox>(page, "cbExch").Text = "Camera 1";
                ((iomid)page).iomay();
            }
            Assert.Equal("vision2", module.HostAddress);
            Assert.Equal("Camera 1", module.ModuleName);
            config.iocbo(copy, true);
            var saved = Assert.IsType<qualeliaMachineVisionModuleConfig>(iocagx.iocbu(copy).ioccm.Single());
            Assert.Equal("vision2", saved.HostAddress);
            Assert.Equal(5000, saved.HostPortNr);
            Assert.Equal("Sorting", saved.ProgramName);
            Assert.Equal("Camera 1", saved.ModuleName);
        }
        finally
        {
            File.Delete(copy);
        }
    }

    // "Update signals": the program's exchange module the module is set to (by id, else by name) gives the module
    // its program, module and one signal per value (texts for a text module; the signals it had keep their names);
    // a program without that exchange module changes nothing.
    [Fact]
    public void UpdatingTheSignalsTakesTheExchangeModuleOfTheProgram()
    {
        var module = Assert.IsType<qualeliaMachineVisionModuleConfig>(new iocagx().iocab(ModuleType.MachineVisionIn));
        module.ModuleName = "Camera 2";
        module.Links[0].iocag = new[] { new iocbap { SignalNr = 0, Name = "Width" } };
        var program = new qualelia.Capture.MachineVision.MVProgramInfo
        {
            Id = 7,
            Name = "Sorting",
            InputModules = new[] { new qualelia.Capture.MachineVision.CMVModuleInfo("Camera 1", 1, 2, false), new qualelia.Capture.MachineVision.CMVModuleInfo("Camera 2", 4, 3, true) },
        };
        module.SetMVConfigurations(new qualelia.Capture.MachineVision.MVProgramInfo { InputModules = program.InputModules.Take(1).ToArray() }, true, null);
        Assert.Equal(0u, module.ProgramId);
        Assert.Single(module.Links[0].iocag);

        module.SetMVConfigurations(program, true, null);
        Assert.Equal((7u, "Sorting", (ushort)4), (module.ProgramId, module.ProgramName, module.ModuleId));
        Assert.Equal(new[] { "Width", "Value 2", "Value 3" }, module.Links[0].iocag.Select(s => s.Name));
        Assert.All(module.Links[0].iocag, s => Assert.True(s.IsText));
    }

    [Fact]
    public void TheScreenCapturePageAsksForItsSignalsAndShowsTheAnswers()
    {
        iocagx config = new iocagx();
        iocalv module = config.iocab(ModuleType.ScreenCam);
        config.iocz(module);
        iocals link = module.Links[0];
        link.iocag = new[] { new iocbap { SignalNr = 0, Name = "Frames" }, new iocbap { SignalNr = 1, Name = "Drops" } };
        using (iomjp window = new iomjp())
        {
            var page = Assert.IsType<qualeliaCaptureScreenCamModuleControl>(window.iomao(link).iopc());
            ((iomid)page).iomax(module.ioce(link), module);
            var provider = new Provider();
            page.ionl(provider);
            Assert.Equal(new[] { 0, 1 }, provider.Requests.Select(r => r.Offset));
            Assert.All(provider.Requests, r => Assert.Equal(DiagnoseRequestType.ScreenCam, r.RequestType));
            page.iomac("server", 4, new object[] { 12, 3 });
            Assert.Null(link.iocag[0].CurrentValue);
            page.iomac("server", 5, new object[] { 12, 3 });
            Assert.Equal(new object[] { 12, 3 }, link.iocag.Select(s => s.CurrentValue));
        }
    }
}
