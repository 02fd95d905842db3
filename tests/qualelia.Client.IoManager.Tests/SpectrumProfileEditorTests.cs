using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.Controls;
using qualelia.IoConfiguration;
using qualelia.Manager.Inspectra;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// A spectrum (FPGA filled profile) module's diagnostics link "configure band settings" opens the spectrum profile
// editor on its band table; a profile added there is kept by the editor's OK and the window's Apply.
public class SpectrumProfileEditorTests
{
    [Fact]
    public void ASpectrumProfileAddedFromTheBandSettingsLinkIsKeptInTheConfiguration()
    {
        InspectraEditExpertProfilesForm opened = null;
        string selectedTab = null;
        iocagx config = ApplyOnPage<iomaqj>(PcInterfaceType.Virtual, ModuleType.FPGAFilledProfile, "spectrum", page =>
        {
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    opened = Application.OpenForms.OfType<InspectraEditExpertProfilesForm>().FirstOrDefault();
                    if (opened == null)
                        return;
                    timer.Stop();
                    selectedTab = Find<Crownwood.DotNetMagic.Controls.TabControl>(opened).SelectedTab.Title;
                    Find<ToolStrip>(opened, "toolStrip1").Items["addButton"].PerformClick();
                    Find<Button>(opened, "buttonOk").PerformClick();
                };
                timer.Start();
                // The link sits on the bands tab of the diagnostics, which the stand-in's missing diagnosis keeps hidden.
                var link = (LinkLabel)typeof(InspectraDiagnosticsMultiControl).GetField("configurebandsettingslabel", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(Find<InspectraDiagnosticsControl>(page).MultiControl);
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
            }
            Assert.NotNull(opened);
        });
        Assert.Equal(qualelia.Client.IOManagerResources.editBands, selectedTab);
        Assert.Single(config.iocdh.GetInspectraProfiles(ProfileBaseType.Spectrum, true));
    }
}
