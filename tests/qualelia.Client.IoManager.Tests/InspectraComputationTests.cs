/*
 * Sets up a SystemMonitorConfiguration holding one InspectraData, hosts the panel on a shown form
 * and clicks its calculation link through reflection. The dialog is modal, so the click blocks. A
 * Windows Forms timer, whose ticks still run in the modal loop, finds the dialog, presses new,
 * adds a computation to its table and presses OK. After that the configuration's profiles are
 * checked.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using qualelia.Client;
using qualelia.SystemMonitor;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The calculation link of the Inspectra features panel opens the computation profile dialog on the data's
// configuration; a profile made there with a computation and OK'd is in the configuration.
public class InspectraComputationTests
{
    [Fact]
    public void AComputationProfileMadeInTheDialogOfTheCalculationLinkIsInTheConfiguration()
    {
        var config = new SystemMonitorConfiguration();
        var data = new InspectraData(config);
        config.Acquisitions.Add(data);
        using (var host = new Form())
        {
            var panel = new CalculationFeaturesPanel { InfoSource = data };
            host.Controls.Add(panel);
            host.Show();
            bool shown = false;
            // Polls every 100 ms until the modal dialog is visible.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.OfType<InspectraComputationProfilesForm>().FirstOrDefault(f => f.Visible && f.Modal);
                // The shown flag stops a later tick from driving the dialog a second time before
                // it has closed.
                if (form == null || shown)
                    return;
                shown = true;
                Find<Button>(form, "newButton").PerformClick();
                var table = All(form).OfType<cytaRio.Shared.Gui.Inspectra.Controls.InspectraComputationTableControl>().First();
                table.Computations.Add(new Computation { Number = 0, Name = "rms" });
                Find<Button>(form, "okButton").PerformClick();
            };
            timer.Start();
            LinkLabel link = Find<LinkLabel>(panel, "calculationLinkLabel");
            // OnLinkClicked is protected, so it is invoked by reflection; it returns only after
            // the modal dialog is dismissed.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(null) });
            timer.Stop();
            Assert.True(shown);
        }
        // Fails unless exactly one computation profile was added, and it must have exactly one
        // analog computation.
        var profile = Assert.IsType<InspectraComputationProfile>(Assert.Single(config.Profiles.GetInspectraProfiles(ProfileBaseType.Computation, false)));
        Assert.Equal("rms", Assert.Single(profile.AnalogComputations).Name);
    }
}
