/*
 * Covers adding terminals to a WAGO coupler in two ways. The first goes through the window's tree
 * and the terminal wizard, and the result is read back after Apply. The second works directly on a
 * coupler object loaded from inline XML. Xml describes a coupler with one 750-467 terminal and its
 * two input channels, AI 1 and AI 2; Coupler loads it with iocagx.iocbv and casts the single
 * module to iocbkb.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class CouplerTerminalWizardTests
{
    static iocbkb Coupler() => (iocbkb)iocagx.iocbv(Xml()).ioccm.Single();

    static XmlDocument Xml()
    {
        var doc = new XmlDocument();
        doc.LoadXml("<IoConfiguration><Module Nr='0' Type='" + (int)ModuleType.IMAQ + "' Name='Coupler' Enabled='1' Timebase='1000'><Terminal Nr='750-467' />"
            + "<Link Nr='0' Dir='1' Type='" + (int)ModuleType.IMAQ + "'><Signal Nr='0' Digital='0' Active='1' Name='AI 1' /><Signal Nr='1' Digital='0' Active='1' Name='AI 2' /></Link></Module></IoConfiguration>");
        return doc;
    }

    // "Click to add terminal" below a coupler's node selects the coupler (its terminal page) and opens the terminal
    // wizard on it; the wizard's Add appends the chosen terminal, whose node shows below the coupler; Apply keeps it.
    [Fact]
    public void ClickToAddTerminalOpensTheWizardWhoseAddAppendsTheTerminal()
    {
        iomjp window = null;
        string selected = null;
        iocagx saved = ApplyOnPage<WagoModuleControl>(config =>
        {
            iocalv coupler = iocagx.iocbv(Xml()).ioccm.Single();
            coupler.ModuleNr = config.CreateModule(ModuleType.IMAQ).ModuleNr;
            config.iocd.First().iocac(coupler.Links[0]);
            config.iocz(coupler);
        }, w =>
        {
            window = w;
            return Nodes(Find<TreeControl>(w).Nodes).First(n => n.Text.EndsWith("Coupler"));
        }, page =>
        {
            TreeControl tree = Find<TreeControl>(window);
            System.Drawing.Rectangle entry = Nodes(tree.Nodes).First(n => n.Text == "Click to add terminal").Bounds;
            var click = new MouseEventArgs(MouseButtons.Left, 1, entry.X + 20, entry.Y + entry.Height / 2, 0);
            // The tree's protected mouse handlers are invoked by reflection, in the same order a
            // real click would trigger them.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { click });
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { click });
            Application.DoEvents();
            // The page shows the wizard when the application gets idle.
            typeof(Application).GetMethod("RaiseIdle", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { System.EventArgs.Empty });
            // This is read while the window is still open; the assertion on it is made only after
            // ApplyOnPage returns.
            selected = tree.SelectedNode.Text;
            // Single also checks that the click opened exactly one wizard.
            TerminalWizard wizard = Application.OpenForms.OfType<TerminalWizard>().Single();
            TreeView terminals = Find<TreeView>(wizard);
            // All walks every level of the wizard's terminal tree to find the 750-402 entry.
            terminals.SelectedNode = All(terminals.Nodes).First(n => n.Text.StartsWith("750-402"));
            Find<Button>(wizard, "btAdd").PerformClick();
            Application.DoEvents();
            // The new terminal's node is already in the window's tree before the wizard is closed.
            Assert.Contains(Nodes(tree.Nodes), n => n.Text.StartsWith("750-402"));
            Find<Button>(wizard, "btClose").PerformClick();
        });
        Assert.EndsWith("Coupler", selected);
        iocbkb read = Assert.IsType<iocbkb>(saved.ioccm.Single(m => m.Name == "Coupler"));
        // Add appends, so the new 750-402 comes after the existing 750-467.
        Assert.Equal(new[] { "750-467", "750-402" }, read.iolu.Select(t => t.iocg.iocc));
    }

    /// <summary>
    /// Flattens a TreeView depth first, each node followed by all of its descendants.
    /// </summary>
    static System.Collections.Generic.IEnumerable<TreeNode> All(TreeNodeCollection nodes) =>
        nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));

    // The coupler's signals are its terminals' channels in bus order: a terminal added brings its channels onto the
    // link, one removed takes its own channels away, so the channels after it still belong to their terminals.
    [Fact]
    public void TerminalsBringAndTakeTheirOwnChannels()
    {
        iocbkb coupler = Coupler();
        // iopb takes a terminal type from iocbgo's lists: 750-402 is picked from ioch and 750-468
        // from iocg.
        coupler.iopb(iocbgo.ioch.Single(t => t.iocc == "750-402"));
        coupler.iopb(iocbgo.iocg.Single(t => t.iocc == "750-468"));
        // iocj with iocahb.All lists the 750-467's two channels and then the 750-468's four, in
        // bus order; the 750-402's four come through iocl with iocahb.Digital instead.
        Assert.Equal(new[] { "750-467", "750-467", "750-468", "750-468", "750-468", "750-468" }, coupler.iocj(iocahb.All, true).Select(s => s.WagoModule.iocg.iocc));
        Assert.Equal(4, coupler.iocl(iocahb.Digital, true).Count(s => s.WagoModule.iocg.iocc == "750-402"));

        // iolu[0] is the 750-467, the first terminal on the bus.
        coupler.iopd(coupler.iolu[0]);

        Assert.Equal(4, coupler.iocj(iocahb.All, true).Count(s => s.WagoModule.iocg.iocc == "750-468"));
        Assert.DoesNotContain(coupler.iocj(iocahb.All, true), s => s.Name == "AI 1" || s.Name == "AI 2");
        // The four 750-402 channels are the only ones iocl returns for iocahb.Digital, so removing
        // the 750-467 leaves them untouched.
        Assert.Equal(4, coupler.iocl(iocahb.Digital, true).Length);
    }
}
