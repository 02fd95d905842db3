using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Server.Host;
using qualelia.Client.IoManager.Tests;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class PagesTests
{
    // The X-Pact configuration page (the page of a configuration node of the X-Pact interface) shows the
    // DAQ server's settings, offers the computer's addresses, and writes what is edited back when saved.
    [Fact]
    public void XPactPageWritesTheEditedDaqServerSettings()
    {
        var configuration = new CXPactConfiguration { Name = "CFG1", NetworkAddresses = { "10.0.0.5", "10.0.0.6" } };
        configuration.DaqServer.DaqPortNr = 4000;
        using (var page = new iomtw())
        {
            ((iomid)page).iomax(configuration, null);
            Assert.Equal("10.0.0.5", Find<ComboBox>(page, "cbTcp").Text);
            Find<NumericUpDown>(page, "spDriver").Value = 7;
            Find<ComboBox>(page, "cbMonitor").SelectedIndex = 2;
            Find<TextBox>(page, "tbPortNr").Text = "no number";
            Find<TextBox>(page, "tbUser").Text = "ftpuser";
            ((iomid)page).iomay();
        }
        Assert.Equal(7, configuration.DaqServer.PriorClass);
        Assert.Equal(3, configuration.DaqServer.MonPrior);
        Assert.Equal(4000, configuration.DaqServer.DaqPortNr);
        Assert.Equal("10.0.0.5", configuration.DaqServer.DaqIpAddr);
        Assert.Equal("ftpuser", configuration.DaqServer.FtpUser);
    }

    // The Inspectra thread page resets the server's thread diagnose, asks for the threads and the last FFT
    // load, and shows each module as a row (sorted by thread and module) and the loads in percent; an
    // answer without a load clears the load boxes. A provider that has no commands gets the requests all the same.
    [Fact]
    public void InspectraThreadPageShowsTheModulesAndLoads()
    {
        var provider = new LinkDiagnoseProvider();
        var requests = new List<DiagnoseRequest>();
        using (var page = new InspectraThreadDiagnoseControl())
        {
            page.AddDiagnoseRequests(provider, requests);
            Assert.Equal(DiagCommandType.InspectraThreadDiagnosticsReset, provider.Commands.Single().Item1);
            Assert.Equal(new[] { DiagnoseRequestType.InspectraThreadDiagnostics, DiagnoseRequestType.InspectraProfileLoadDiag }, requests.Select(r => r.RequestType).ToArray());

            var thread1 = new OneInspectraThreadDiagnoseObject { ThreadNumber = 1, Status = InspectraThreadStatus.Overloaded };
            var thread0 = new OneInspectraThreadDiagnoseObject { ThreadNumber = 0 };
            var threads = new InspectraThreadsDiagnoseObject { DiagnoseIntervalTicks = 10000000 };
            threads.ModuleDiagnoseObjects.Add(new OneInspectraModuleDiagnoseObject(thread1, 4, 1, 2, 3, 10, 0.5, 0.6, 0));
            threads.ModuleDiagnoseObjects.Add(new OneInspectraModuleDiagnoseObject(thread0, 9, 1, 2, 3, 10, 0.5, 0.6, 0));
            threads.ModuleDiagnoseObjects.Add(new OneInspectraModuleDiagnoseObject(thread1, 2, 1, 2, 3, 10, 0.5, 0.6, 0));
            page.HandleDiagnoseObjects("", 0, new object[] { threads, new[] { 0.1234, 0.5 } });

            Assert.Equal(new[] { 9, 2, 4 }, threads.ModuleDiagnoseObjects.Select(m => m.ModuleNumber));
            Assert.Equal(3, ((DevExpress.XtraGrid.Views.Base.ColumnView)Find<DevExpress.XtraGrid.GridControl>(page, "grid").MainView).DataRowCount);
            Assert.Equal("12.34 %", Find<TextBox>(page, "tbProfileLoad").Text);
            Assert.Equal("50 %", Find<TextBox>(page, "tbVirtualLoad").Text);

            page.HandleDiagnoseObjects("", 0, new object[] { threads, null });
            Assert.Equal("", Find<TextBox>(page, "tbProfileLoad").Text);

            // a provider without the command interface cannot be reset, but still gets the requests
            requests.Clear();
            page.AddDiagnoseRequests(new DevStatusPagesTests.Requests(), requests);
            Assert.Equal(2, requests.Count);
        }
    }

    // The Simotion interface's node opens its page, which edits the Sinamics Xplorer driver's options of the
    // configuration: one set on the page reaches the server with Apply and is kept with the configuration.
    [Fact]
    public void SimotionInterfaceOptionIsApplied()
    {
        iocagx config = ApplyOnPage<qualelia.IoConfiguration.Gui.SimotionInterfaceControl>(PcInterfaceType.Simotion,
            page => Find<CheckBox>(page, "ckAllowInaccessible").Checked = true);
        var options = new CSinamicsXplorerDriverConfig(config);
        Assert.True(options.AllowAccessToInaccessibleOperands && !options.AllowInaccessibleOperands && !options.Clear);
    }

    // The Codesys analyzer interface's node opens its page, which edits the configuration's Codesys analyzer
    // options the same way.
    [Fact]
    public void CodesysAnalyzerInterfaceOptionIsApplied()
    {
        iocagx config = ApplyOnPage<CodesysAnalyzerInterfaceControl>(PcInterfaceType.CodesysAnalyzer,
            page => Find<CheckBox>(page, "ckAllowInaccessibleSymbols").Checked = true);
        var options = new IOConfigurationPageData(config);
        Assert.True(options.AllowCodesysInaccessiblePLCVariablesSymbols && !options.AllowCodesysInaccessiblePLCVariables && !options.ClearCodesysConnectionErrors);
    }
}
