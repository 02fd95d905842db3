using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared;
using qualelia.IoConfiguration;
using qualelia.ProcessCondition;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// An Inspectra process condition module's page: its "Configure profiles" link opens the process condition profile
// editor on the configuration's profiles; a profile added there is kept by the editor's OK and the window's OK.
public class y1_ProcessConditionTests
{
    [Fact]
    public void AProcessConditionProfileAddedFromTheModulePageIsKeptInTheConfiguration()
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            var state = new ServerState();
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml("<IoConfiguration Version=\"1\"><Interface PhysId=\"2902458368\" Inputs=\"1\" Outputs=\"0\" InUse=\"1\" Visible=\"1\" />"
                + "<Module Nr=\"2\" Type=\"86\" Name=\"condition\"><Link Nr=\"0\" Dir=\"1\" Type=\"2\" PhysId=\"2902458368\">"
                + "<Signal Nr=\"0\" Digital=\"0\" Active=\"1\" Name=\"x\" /></Link></Module></IoConfiguration>");
            state.ApplyIoConfig(iocagx.iocbv(doc), "test");
            InspectraEditProcessConditionProfilesForm opened = null;
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            using (var timer = new Timer { Interval = 200 })
            {
                window.Show();
                Application.DoEvents();
                TreeControl tree = Find<TreeControl>(window);
                Node moduleNode = tree.Nodes[0].Nodes[0].Nodes[0];
                Assert.IsType<ProcessConditionModule>(Assert.IsAssignableFrom<iommg>(moduleNode.Tag).iomf);
                tree.SelectedNode = moduleNode;
                Application.DoEvents();
                iomaqj page = Find<iomaqj>(window);
                timer.Tick += (s, e) =>
                {
                    opened = Application.OpenForms.OfType<InspectraEditProcessConditionProfilesForm>().FirstOrDefault();
                    if (opened == null)
                        return;
                    timer.Stop();
                    ((ToolStrip)Find<ToolStrip>(opened, "toolStrip1")).Items["addButtonItem"].PerformClick();
                    Find<Button>(opened, "buttonOk").PerformClick();
                };
                timer.Start();
                LinkLabel link = All(page).OfType<LinkLabel>().First(l => l.Text == iomf.ioma("ConfigureProfiles"));
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                Assert.NotNull(opened);
                Find<Button>(window, "btOK").PerformClick();
            }
            Assert.Single(state.IoDocument.iocdh.GetInspectraProfiles(ProfileBaseType.ProcessCondition, true));
        }
        finally
        {
            if (serverFileBefore != null)
                File.WriteAllBytes(serverFile, serverFileBefore);
            else
                File.Delete(serverFile);
        }
    }
}
