/*
 * Drives the WAGO coupler page through the window's tree as a user would, by raising the tree's
 * protected mouse and drag handlers directly, then checks what Apply saved. AddCoupler loads a
 * coupler from inline XML, with a 750-467 and a 750-468 terminal and six input channels, and hooks
 * its input link into the configuration's first iocd entry. ApplyOnPage takes that setup, a
 * function that captures the window and returns the coupler's node, and the action to run on the
 * opened page; it returns the configuration that the assertions read back.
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

public class CouplerTerminalDragAndMenuTests
{
    // A WAGO coupler read from the server: a 750-467 (2 AI) and a 750-468 (4 AI) terminal, their channels on the input link.
    static void AddCoupler(iocagx config)
    {
        var doc = new XmlDocument();
        // Channel numbers follow the terminals' order: Nr 0 and 1 are AI 1 and AI 2, and the Range
        // loop emits Nr 2 to 5 named T 1 to T 4, so i = 1 gives Nr 2.
        doc.LoadXml("<IoConfiguration><Module Nr='0' Type='" + (int)ModuleType.IMAQ + "' Name='Coupler' Enabled='1' Timebase='1000'><Terminal Nr='750-467' /><Terminal Nr='750-468' />"
            + "<Link Nr='0' Dir='1' Type='" + (int)ModuleType.IMAQ + "'><Signal Nr='0' Digital='0' Active='1' Name='AI 1' /><Signal Nr='1' Digital='0' Active='1' Name='AI 2' />"
            + string.Concat(Enumerable.Range(1, 4).Select(i => "<Signal Nr='" + (i + 1) + "' Digital='0' Active='1' Name='T " + i + "' />")) + "</Link></Module></IoConfiguration>");
        iocalv coupler = iocagx.iocbv(doc).ioccm.Single();
        coupler.ModuleNr = config.CreateModule(ModuleType.IMAQ).ModuleNr;
        config.iocd.First().iocac(coupler.Links[0]);
        config.iocz(coupler);
    }

    /// <summary>
    /// Calls the protected Control handler of the given name by reflection, with the single
    /// event-args object, as the framework would for a real event.
    /// </summary>
    static void Raise(Control control, string handler, object args) =>
        typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new[] { args });

    // Dragging the 750-468 terminal's node onto the 750-467 node (the window's tree drag/drop, with the data its drag
    // start hands on) puts the terminal first: its four channels go with it, so after Apply the channels read back
    // still belong to the terminals they belonged to.
    [Fact]
    public void TerminalDraggedInFrontOfAnotherTakesItsChannelsAlong()
    {
        iomjp window = null;
        DragDropEffects over = DragDropEffects.None;
        iocagx saved = ApplyOnPage<WagoModuleControl>(AddCoupler, w =>
        {
            window = w;
            return Nodes(Find<TreeControl>(w).Nodes).First(n => n.Text.EndsWith("Coupler"));
        }, page =>
        {
            TreeControl tree = Find<TreeControl>(window);
            Node dragged = Nodes(tree.Nodes).First(n => n.Text.StartsWith("750-468"));
            System.Drawing.Rectangle target = Nodes(tree.Nodes).First(n => n.Text.StartsWith("750-467")).Bounds;
            // DragEventArgs carries screen coordinates, so the centre of the 750-467 node's bounds
            // is converted from tree to screen space.
            System.Drawing.Point at = tree.PointToScreen(new System.Drawing.Point(target.X + target.Width / 2, target.Y + target.Height / 2));
            var data = new DataObject(new iomjs(((iommp)dragged.Tag).ioma));
            var drag = new DragEventArgs(data, 0, at.X, at.Y, DragDropEffects.Move, DragDropEffects.None);
            Raise(tree, "OnDragOver", drag);
            // OnDragOver sets the effect it allows; it is kept here and asserted as Move once the
            // page has closed.
            over = drag.Effect;
            Raise(tree, "OnDragDrop", new DragEventArgs(data, 0, at.X, at.Y, DragDropEffects.Move, DragDropEffects.Move));
            Application.DoEvents();
        });
        Assert.Equal(DragDropEffects.Move, over);
        iocbkb read = Assert.IsType<iocbkb>(saved.ioccm.Single(m => m.Name == "Coupler"));
        Assert.Equal(new[] { "750-468", "750-467" }, read.iolu.Select(t => t.iocg.iocc));
        Assert.Equal(new[] { "T 1", "T 2", "T 3", "T 4", "AI 1", "AI 2" }, read.Links[0].iocag.Select(s => s.Name));
        // Each channel's terminal is checked by name: the T channels must still point at 750-468
        // and the AI channels at 750-467.
        Assert.All(read.Links[0].iocag, s => Assert.Equal(s.Name.StartsWith("T") ? "750-468" : "750-467", s.WagoModule.iocg.iocc));
    }

    // The coupler has only an input link; the 750-550 (2 AO) chosen in its node's right-click menu makes its output
    // link, which takes the terminal's two channels; Apply keeps the link and its channels.
    [Fact]
    public void OutputTerminalOnACouplerWithOnlyAnInputLinkGetsItsChannels()
    {
        iomjp window = null;
        iocagx saved = ApplyOnPage<WagoModuleControl>(AddCoupler, w =>
        {
            window = w;
            return Nodes(Find<TreeControl>(w).Nodes).First(n => n.Text.EndsWith("Coupler"));
        }, page =>
        {
            TreeControl tree = Find<TreeControl>(window);
            System.Drawing.Rectangle bounds = Nodes(tree.Nodes).First(n => n.Text.EndsWith("Coupler")).Bounds;
            var click = new MouseEventArgs(MouseButtons.Right, 1, bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2, 0);
            // A right-button down and up pair at the centre of the coupler's node is what brings
            // up the tree's context menu.
            Raise(tree, "OnMouseDown", click);
            Raise(tree, "OnMouseUp", click);
            Application.DoEvents();
            // Items searches the menu recursively, so the 750-550 entry is found even inside a
            // submenu.
            ToolStripMenuItem output = Items(window.TreeContextMenu.Items).First(i => i.Text.StartsWith("750-550"));
            window.TreeContextMenu.Close();
            output.PerformClick();
            Application.DoEvents();
        });
        iocbkb read = Assert.IsType<iocbkb>(saved.ioccm.Single(m => m.Name == "Coupler"));
        Assert.Equal(new[] { "750-467", "750-468", "750-550" }, read.iolu.Select(t => t.iocg.iocc));
        iocals outputs = read.Links.Single(l => l.Direction == LinkDirection.DataOut);
        Assert.Equal(2, outputs.iocag.Length);
        Assert.All(outputs.iocag, s => Assert.Equal("750-550", s.WagoModule.iocg.iocc));
        // The input link keeps its six channels, because the new terminal's channels went only to
        // the new output link.
        Assert.Equal(6, read.Links[0].iocag.Length);
    }

    /// <summary>
    /// Flattens a menu depth first, each item followed by every item of its drop-down.
    /// </summary>
    static System.Collections.Generic.IEnumerable<ToolStripMenuItem> Items(ToolStripItemCollection items) =>
        items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(Items(i.DropDownItems)));
}
