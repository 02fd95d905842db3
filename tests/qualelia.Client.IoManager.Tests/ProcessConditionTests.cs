using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.IoConfiguration;
using qualelia.ProcessCondition;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// An Inspectra process condition module's page: its "Configure profiles" link opens the process condition profile
// editor on the configuration's profiles; a profile added there is kept by the editor's OK and the window's Apply.
public class ProcessConditionTests
{
    [Fact]
    public void AProcessConditionProfileAddedFromTheModulePageIsKeptInTheConfiguration()
    {
        InspectraEditProcessConditionProfilesForm opened = null;
        iocagx config = ApplyOnPage<iomaqj>(PcInterfaceType.Virtual, ModuleType.InspectraProcessCondition, "condition", page =>
        {
            Assert.IsType<ProcessConditionModule>(((iommg)Find<Crownwood.DotNetMagic.Controls.TreeControl>(page.FindForm()).SelectedNode.Tag).iomf);
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    opened = Application.OpenForms.OfType<InspectraEditProcessConditionProfilesForm>().FirstOrDefault();
                    if (opened == null)
                        return;
                    timer.Stop();
                    Find<ToolStrip>(opened, "toolStrip1").Items["addButtonItem"].PerformClick();
                    Find<Button>(opened, "buttonOk").PerformClick();
                };
                timer.Start();
                LinkLabel link = All(page).OfType<LinkLabel>().First(l => l.Text == iomf.ioma("ConfigureProfiles"));
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
            }
            Assert.NotNull(opened);
        });
        Assert.Single(config.iocdh.GetInspectraProfiles(ProfileBaseType.ProcessCondition, true));
    }
}
