using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.IoManager.qualeliaManagedMicroSigmaUDP;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The MicroSigma UDP interface page's "Active modules" button opens the telegram form on the interface's address book:
// a memory area enabled there becomes a resource module on the interface that reads the area and has a signal per
// variable of it.
public class MicroSigmaTelegramTests
{
    [Fact]
    public void AnAreaEnabledInTheTelegramFormBecomesAResourceModule()
    {
        iocagx config = ApplyOnPage<MicroSigmaUdpInterfaceControl>(PcInterfaceType.MicroSigmaUdp, page =>
        {
            string folder = qualelia.Utility.ClientPath.GetAbsolutePath("MicroSigma");
            string book = Path.Combine(folder, "Plant.adr");
            Directory.CreateDirectory(folder);
            File.WriteAllText(book,
                "<AddressBook><Resident Name=\"R1\"><Cluster Name=\"C1\" Resource=\"MEM1\" Area=\"2\">" +
                "<Area Name=\"Drive\" Block=\"3\" Address=\"0x100\" Size=\"8\">" +
                "<Variable Name=\"Speed\" Address=\"0\" Type=\"Float\" /><Variable Name=\"Torque\" Address=\"4\" Type=\"Float\" />" +
                "</Area></Cluster></Resident></AddressBook>");
            try
            {
                page.Configuration.Settings.MicroSigmaAB = "Plant";
                Find<Button>(page, "btActiveModules").PerformClick();
                iomahw form = page.getMicroSigmaTelegram();
                TreeControl tree = Find<TreeControl>(form, "treeRes");
                tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0];
                Find<CheckBox>(form, "ckEnableResource").Checked = true;
                Find<CheckBox>(form, "ckGenerateIksDiagnostics").Checked = false; // the added interface has one input
                Find<Button>(form, "btOK").PerformClick();
            }
            finally
            {
                File.Delete(book);
            }
        });
        iocalv drive = config.ioccm.Single(m => m.iojn == ModuleType.Iks_drives_analog);
        Assert.Equal("Drive", drive.Name);
        Assert.Equal(new[] { "Speed", "Torque" }, drive.Links[0].iocag.Select(s => s.Name));
        Assert.Equal(new[] { 0, 4 }, drive.Links[0].iocag.Cast<iocbay>().Select(s => s.Address));
        Assert.Equal(0x100u, ((iocdr)drive).iocb.ioce);
        Assert.Equal(PcInterfaceType.MicroSigmaUdp, drive.Links[0].iocj.InterfaceType);
    }
}
