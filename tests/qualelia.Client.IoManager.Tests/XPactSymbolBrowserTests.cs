using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using XPactAddressbookGenerator;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class XPactSymbolBrowserTests
{
    // The X-Pact I/O manager CFG1 read from its address book: contacts before the first resource, then
    // two resources with a press's hydraulic and drive channels (an array Temp of two elements).
    static XPactIoManager ReadIoManager()
    {
        string file = Path.Combine(Path.GetTempPath(), "e5-" + Guid.NewGuid().ToString("N") + ".adr");
        File.WriteAllLines(file, new[]
        {
            "; X-Pact configuration CFG1",
            "Door.Contacts.Closed=BOOL,%IX0.0,Door closed",
            "[RES1]",
            "Press1.Hydraulic.Pressure=REAL,%MD100,Main pressure",
            "Press1.Hydraulic.Valve=BOOL,%MX10.0,Valve open",
            "Press1.Hydraulic.Temp[0]=INT,%MW20,Oil temperature",
            "Press1.Hydraulic.Temp[1]=INT,%MW22,Oil temperature",
            "Press1.Hydraulic.Recipe=STRING,%MB300,Recipe name",
            "[RES2]",
            "Press1.Drive.Speed=LREAL,%MD200,Motor speed",
            "Press1.Drive.Running=BOOL,%MX11.0,Motor running",
        });
        XPactIoManager ioManager = new XPactIoManager("CFG1", file);
        ioManager.RequestXpConfigurationAsync(null).Wait();
        File.Delete(file);
        return ioManager;
    }

    static iocbks[] Signals(int count, bool digital) =>
        Enumerable.Range(0, count).Select(i => new iocbks { Digital = digital }).ToArray();

    static iocbkr Module(iocbks[] analog, iocbks[] digital) =>
        new iocbkr { Links = new[] { new iocals { iocc = iocahb.Output, iocag = analog, iocah = digital } } };

    static T Field<T>(XPactSymbolBrowser browser, string name) =>
        (T)typeof(XPactSymbolBrowser).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(browser);

    static XPactSymbolBrowser Open(XPactIoManager ioManager, iocbkr module, bool selectionMode, DataTypeMode mode = DataTypeMode.Auto)
    {
        XPactSymbolBrowser browser = new XPactSymbolBrowser(new XPactModule(module, ioManager));
        browser.SelectionMode = selectionMode;
        browser.CurrentDataTypeMode = mode;
        browser.XPactIoManager = ioManager;
        browser.Show();
        Application.DoEvents();
        return browser;
    }

    // The browser in add mode lists the I/O manager's devices, channels and signals (array elements
    // under their array); a typed symbol is found and shown with comment, address and type; Add gives
    // the selected signal with the chosen resource to the module's first free digital signal.
    [Fact]
    public void AddsTheSelectedSignalWithItsResourceToTheModule()
    {
        XPactIoManager ioManager = ReadIoManager();
        iocbks[] analog = Signals(2, false), digital = Signals(2, true);
        digital[0].Symbol = "Press1.Drive.Running";
        using (XPactSymbolBrowser browser = Open(ioManager, Module(analog, digital), true))
        {
            TreeControl tree = Field<TreeControl>(browser, "treeSym");
            Node root = tree.Nodes[0];
            Assert.Equal("CFG1", root.Text);
            Assert.Equal(new[] { "Door", "Press1" }, root.Nodes.Cast<Node>().Select(n => n.Text));
            Node press = root.Nodes[1];
            Assert.Equal(new[] { "Hydraulic", "Drive" }, press.Nodes.Cast<Node>().Select(n => n.Text));
            Assert.Equal(new[] { "Pressure", "Valve", "Temp", "Recipe" }, press.Nodes[0].Nodes.Cast<Node>().Select(n => n.Text));
            Assert.Equal(new[] { "Temp[0]", "Temp[1]" }, press.Nodes[0].Nodes[2].Nodes.Cast<Node>().Select(n => n.Text));
            Assert.Equal(new[] { "RES1", "RES2" }, Field<ComboBox>(browser, "cbResources").Items.Cast<string>());

            browser.SymbolText = "Press1.Hydraulic.Valve";
            Assert.Equal("Press1.Hydraulic.Valve", tree.SelectedNode.Key);
            Assert.Equal("Valve open", Field<TextBox>(browser, "tbComment").Text);
            Assert.Equal("%MX10.0", Field<TextBox>(browser, "tbComment2").Text);
            Assert.Equal("BOOL", Field<TextBox>(browser, "tbDatatype").Text);

            Field<ComboBox>(browser, "cbResources").SelectedIndex = 1;
            Field<Button>(browser, "btOK").PerformClick();

            Assert.Equal("Press1.Hydraulic.Valve", digital[1].Symbol);
            Assert.Same(ioManager.GetResource("RES2"), digital[1].Resource);
            Assert.Equal("", analog[0].Symbol);
            Assert.True(browser.Visible);
        }
    }

    // With a mode the signal's type is checked: a mismatching type is red and can't be taken unless
    // types are ignored (yellow); a type that is no X-Pact elementary type stays red; the browser's
    // Unknown mode takes every supported type.
    [Fact]
    public void TheDataTypeDecidesWhetherASignalCanBeTaken()
    {
        using (XPactSymbolBrowser browser = Open(ReadIoManager(), Module(Signals(1, false), Signals(1, true)), false, DataTypeMode.Digital))
        {
            TextBox type = Field<TextBox>(browser, "tbDatatype");
            Button ok = Field<Button>(browser, "btOK");
            browser.SymbolText = "Press1.Hydraulic.Pressure";
            Assert.Equal(Color.Red, type.BackColor);
            Assert.False(ok.Enabled);

            Field<CheckBox>(browser, "ckIgnoreTypes").Checked = true;
            Assert.Equal(Color.Yellow, type.BackColor);
            Assert.True(ok.Enabled);

            browser.SymbolText = "Press1.Hydraulic.Recipe";
            Assert.Equal(Color.Red, type.BackColor);
            Assert.False(ok.Enabled);

            Field<CheckBox>(browser, "ckIgnoreTypes").Checked = false;
            browser.CurrentDataTypeMode = DataTypeMode.Unknown;
            browser.SymbolText = "Press1.Hydraulic.Pressure";
            Assert.Equal(Color.Lime, type.BackColor);
            Assert.True(ok.Enabled);
        }
    }

    // A symbol typed only in part opens the tree as far as it names a device and a channel.
    [Fact]
    public void PartOfASymbolSelectsItsChannel()
    {
        using (XPactSymbolBrowser browser = Open(ReadIoManager(), Module(Signals(1, false), Signals(1, true)), false))
        {
            TreeControl tree = Field<TreeControl>(browser, "treeSym");
            browser.SymbolText = "press1.drive.Spe";
            Assert.Equal("Press1.Drive", tree.SelectedNode.Key);
            Assert.True(tree.SelectedNode.Parent.IsExpanded);
            Assert.Null(browser.SelectedSignal);
            Assert.False(Field<Button>(browser, "btOK").Enabled);
        }
    }

    // The search finds a text in signals' comments only when comments are searched.
    [Fact]
    public void SearchLooksInCommentsOnlyWhenAsked()
    {
        using (XPactSymbolBrowser browser = Open(ReadIoManager(), Module(Signals(1, false), Signals(1, true)), false))
        {
            TreeControl found = Field<TreeControl>(browser, "treeSearch");
            Field<Crownwood.DotNetMagic.Controls.TabPage>(browser, "tabSearch").Selected = true;
            Application.DoEvents();
            Field<TextBox>(browser, "tbSearch").Text = "oil";
            Field<Button>(browser, "btSearch").PerformClick();
            Assert.Empty(found.Nodes[0].Nodes);

            Field<CheckBox>(browser, "ckSearchComments").Checked = true;
            Field<Button>(browser, "btSearch").PerformClick();
            Assert.Equal(new[] { "Temp[0]", "Temp[1]" },
                Nodes(found.Nodes).Where(n => n.Tag is XPactConfigSignal).Select(n => n.Text));
        }
    }

    // In contact mode only the contact configurations are listed, and no resource is offered.
    [Fact]
    public void ContactModeListsOnlyContacts()
    {
        using (XPactSymbolBrowser browser = Open(ReadIoManager(), Module(Signals(1, false), Signals(1, true)), false))
        {
            browser.Hide();
            browser.ContactMode = true;
            browser.Show();
            Application.DoEvents();
            TreeControl tree = Field<TreeControl>(browser, "treeSym");
            Assert.Equal(new[] { "Door" }, tree.Nodes[0].Nodes.Cast<Node>().Select(n => n.Text));
            Assert.False(Field<ComboBox>(browser, "cbResources").Visible);
        }
    }
}
