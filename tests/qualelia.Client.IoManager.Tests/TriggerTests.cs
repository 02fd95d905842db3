using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Controls;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a trigger module (ModuleType.TriggerModule, made as iocbje) the trigger module page;
// its "Edit triggers" link opens the trigger expression editor on the first trigger without an expression, which
// starts from the trigger before it; a condition turned into a level condition on the editor's Level tab and
// applied is the trigger's expression in the saved configuration.
public class TriggerTests
{
    [Fact]
    public void ATriggerEditedInTheExpressionEditorKeepsItsExpressionInTheConfiguration()
    {
        iocbjm empty = null;
        iocagx config = ApplyOnPage<TriggerModuleControl>(PcInterfaceType.Virtual, ModuleType.TriggerModule, "Triggers", page =>
        {
            empty = (iocbjm)((iommg)Find<Crownwood.DotNetMagic.Controls.TreeControl>(page.FindForm()).SelectedNode.Tag).iomf.Links[0].iocah[1];
            typeof(TriggerModuleControl).GetMethod("OnEditTriggersLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(page, new object[] { null, null });
            TriggerExpressionEditor editor = page.eed();
            Assert.True(editor.Visible);
            Assert.Equal("TriggerEdge([0:0], 0, 1, 0)", editor.GetExpression());

            Find<Crownwood.DotNetMagic.Controls.TabControl>(editor, "tabControl1").SelectedIndex = 1;
            Find<Button>(editor, "btOK").PerformClick();
            Assert.StartsWith("TriggerLevel([0:0], ", empty.ioea);
            editor.Close();
        }, (virtualItf, module) => module.Links[0].iocah = new[]
        {
            new iocbjm { SignalNr = 0, Name = "Start", Digital = true, Active = true, ioea = "TriggerEdge([0:0], 0, 1, 0)" },
            new iocbjm { SignalNr = 1, Name = "", Digital = true, Active = true },
        });
        iocalv saved = config.ioccm.Single(m => m.Name == "Triggers");
        Assert.IsType<iocbje>(saved);
        iocbjm[] triggers = saved.Links[0].iocah.Cast<iocbjm>().ToArray();
        Assert.Equal("TriggerEdge([0:0], 0, 1, 0)", triggers[0].ioea);
        Assert.Equal(empty.ioea, triggers[1].ioea);
        Assert.Equal("Start", triggers[1].NameWithoutPrefix);
    }
}
