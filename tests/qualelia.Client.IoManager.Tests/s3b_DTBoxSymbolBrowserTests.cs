using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;

public class s3b_DTBoxSymbolBrowserTests
{
    // The DTBox symbol browser shows the symbols of an address book of the DTBox cache, an array of structures with a node
    // per element: a global variable and a member of an element, named in the symbol box, are handed to the owner with Add.
    [Fact]
    public void NamedSymbolsOfTheBookAreAddedToTheOwner()
    {
        string folder = (string)typeof(ioccq).GetField("ioce", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(iomajm.ioma);
        Directory.CreateDirectory(folder);
        string file = Path.Combine(folder, "s3bBox.adr");
        File.WriteAllText(file,
            "<DTBox><DataType Name=\"AXIS\"><Member Name=\"Pos\" Type=\"REAL\"/><Member Name=\"On\" Type=\"BOOL\"/></DataType>" +
            "<Project Name=\"P1\"><Resource Name=\"R1\"><Task Name=\"T1\"><Var Name=\"Speed\" Type=\"INT\" Comment=\"motor speed\"/>" +
            "<Program Name=\"Prog\"><Var Name=\"Axes\" Type=\"ARRAY [1..2] OF AXIS\"/></Program></Task></Resource></Project></DTBox>");
        try
        {
            iomajm.ioma.ioca("s3bBox").ioca();
            var owner = new Owner();
            using (var browser = new DTBoxSymbolBrowser(owner) { Mode = DTBoxSymbolBrowser.BrowserMode.Add })
            {
                browser.LoadSymbols("s3bBox");
                browser.Show();
                Application.DoEvents();
                // the user opens the project's nodes down to the array's elements
                var tree = (Crownwood.DotNetMagic.Controls.TreeControl)typeof(DTBoxSymbolBrowser).GetField("symbolTreeControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(browser);
                ExpandAll(tree.Nodes);
                Button add = (Button)browser.Controls.Find("btOK", true)[0];
                browser.SymbolText = "Speed";
                Assert.Equal("INT", browser.Controls.Find("tbDatatype", true)[0].Text);
                Assert.Equal("motor speed", browser.Controls.Find("tbComment", true)[0].Text);
                add.PerformClick();
                browser.SymbolText = "Prog.Axes[2].Pos";
                add.PerformClick();
            }
            Assert.Equal(new[] { "Speed", "Prog.Axes[2].Pos" }, owner.Added.Select(s => s.GetFullSymbolName()).ToArray());
        }
        finally
        {
            File.Delete(file);
        }
    }

    static void ExpandAll(Crownwood.DotNetMagic.Controls.NodeCollection nodes)
    {
        foreach (Crownwood.DotNetMagic.Controls.Node node in nodes)
        {
            node.Expand();
            ExpandAll(node.Nodes);
        }
    }

    // The owner of the browser (the DTBox request module page): takes the picked symbols.
    class Owner : iomajq
    {
        public readonly List<ioccz> Added = new List<ioccz>();
        public void iorg(List<ioccz> symbols) => Added.AddRange(symbols);
        public void iook() { }
    }
}
