using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;
using qualelia.Client;
using qualelia.Controls;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// A spectrum (FPGA filled profile) module's Inspectra page has the Inspectra diagnostics tab: the diagnostics tabs are
// shown while the diagnosed spectrum matches the module's profile; a spectrum with other bands only gets the notice.
public class InspectraDiagnosticsTests
{
    [Fact]
    public void TheDiagnosticsTabsGiveWayToTheMismatchNoticeWhenTheDiagnosedBandsDiffer()
    {
        ApplyOnPage<iomaqj>(PcInterfaceType.Virtual, ModuleType.FPGAFilledProfile, "spectrum", page =>
        {
            var module = Assert.IsType<iocafq>(page.iomt());
            var profile = new InspectraSpectrumProfile { ProfileName = "spectrum" };
            module.FilledProfile.SpectrumProfile = profile;
            InspectraDiagnosticsControl diagnostics = Find<InspectraDiagnosticsControl>(page);
            Assert.Equal(iomapw.iomc, diagnostics.Status);

            diagnostics.UpdateContent(new EditedInspectraProfile { Profile = profile });
            Assert.Equal(iomapw.ioma, diagnostics.Status);
            Assert.Contains(diagnostics.MultiControl, diagnostics.Controls.Cast<Control>());

            var other = new InspectraSpectrumProfile { ProfileName = "spectrum" };
            other.ProfileBands.Add(new CInspectraBand("band", 1, default(InspectraEventMode)));
            diagnostics.UpdateContent(new EditedInspectraProfile { Profile = other });
            Assert.Equal(iomapw.iomc, diagnostics.Status);
            Assert.Equal(IOManagerResources.iomari, Assert.IsType<Label>(Assert.Single(diagnostics.Controls.Cast<Control>())).Text);
        });
    }

    // The real diagnostics keep their rows while the number of bands stays the same; a band that goes into
    // RMS alarm between two updates is shown in alarm.
    [Fact]
    public void TheRealDiagnosticsShowABandThatGoesIntoAlarm()
    {
        using (var real = new iomapy())
        {
            var limits = new List<double> { 1, 2, 3, 4 };
            var quiet = new iomapz { BandName = "band", EventsLimits = limits, StatusBandEvents = new List<BandEventStatus> { BandEventStatus.InActive, BandEventStatus.InActive, BandEventStatus.InActive, BandEventStatus.InActive } };
            real.UpdateValues(new List<iomapz> { quiet }, new List<iomaqa>());
            var alarm = new iomapz { BandName = "band", EventsLimits = limits, StatusBandEvents = new List<BandEventStatus> { BandEventStatus.InActive, BandEventStatus.InActive, BandEventStatus.InActive, BandEventStatus.ActiveHigh } };
            real.UpdateValues(new List<iomapz> { alarm }, new List<iomaqa>());
            var shown = Assert.IsType<BindingList<iomapz>>(Find<DevExpress.XtraGrid.GridControl>(real, "gridControl1").DataSource);
            Assert.Equal("> 4", Assert.Single(shown).RMSAlarmEventString);
        }
    }
}

// The window adds FPGA filled profile modules with a profile name and the signal they analyze; the configuration the
// window applies keeps both.
public class FilledProfileModuleTests
{
    [Fact]
    public void AFilledProfileModuleKeepsItsProfileAndSignalThroughTheWindowsApply()
    {
        var signal = new qualelia.SignalId(1, 2, false);
        iocagx config = ApplyOnPage<iomaqj>(PcInterfaceType.Virtual, ModuleType.FPGAFilledProfile, "spectrum", page => { }, (device, module) =>
        {
            ((iocafq)module).FilledProfile.Profile = "bearing";
            ((iocafq)module).Signal = signal;
        });
        iocafq read = Assert.Single(config.ioccm.OfType<iocafq>());
        Assert.Equal("bearing", read.FilledProfile.Profile);
        Assert.Equal(signal, read.Signal);
    }
}
