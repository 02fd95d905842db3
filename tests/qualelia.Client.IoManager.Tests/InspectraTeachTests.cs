/*
 * Creates a master fan module in a new configuration, asks the window for the page of its first
 * link and fills it with iomax. It clicks the page's preprocessors link through reflection while a
 * timer looks for an open iomapc form. The timer records that form and closes it, so the blocking
 * click can return.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;
using qualelia.Inspectra;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// An Inspectra master fan (teach) module gets the teach panel from the main window's tree; the panel's
// "Configure preprocessors" link opens the window's preprocessor manager on the configuration's preprocessors.
public class InspectraTeachTests
{
    [Fact]
    public void ConfigurePreprocessorsOnTheTeachPanelOpensThePreprocessorManager()
    {
        iocagx config = new iocagx();
        var module = Assert.IsType<InspectraMasterFanProfile>(config.iocab(ModuleType.InspectraMasterFan));
        config.iocz(module);
        iocals link = module.Links[0];
        Form opened = null;
        using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        using (var timer = new Timer { Interval = 200 })
        {
            window.Show();
            var page = Assert.IsType<qualelia.Client.InspectraTeachModuleControl>(window.iomao(link).iopc());
            page.iomax(module.ioce(link), module);
            // Puts the page inside the shown window before its link is clicked.
            window.Controls.Add(page);
            timer.Tick += (s, e) =>
            {
                opened = Application.OpenForms.OfType<iomapc>().FirstOrDefault();
                opened?.Close();
            };
            timer.Start();
            // The link is matched by the text iomf.ioma gives for "ConfigurePreprocessors"; First
            // throws if no link has it.
            LinkLabel preprocessors = All(page).OfType<LinkLabel>().First(l => l.Text == iomf.ioma("ConfigurePreprocessors"));
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(preprocessors, new object[] { new LinkLabelLinkClickedEventArgs(preprocessors.Links[0]) });
            timer.Stop();
        }
        // Stays null unless a tick saw the form before the click returned.
        Assert.NotNull(opened);
    }
}
