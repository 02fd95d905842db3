using System.Linq;
using System.Windows.Forms;
using System.Xml;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

public class TextSplitterTests
{
    // A text splitter module in JSON mode opens its text page as the window's tree picks it; the page takes the
    // received JSON text (the mode read from the configuration), and "Add all" (confirmed) makes each JSON value a signal of the module's link:
    // numbers analog (REAL), booleans digital, each with its JSON path as path and name.
    [Fact]
    public void AddAllMakesTheReceivedJsonValuesSignals()
    {
        var doc = new XmlDocument();
        doc.LoadXml("<IoConfiguration Version=\"1\" Name=\"text\"><Module Nr=\"1\" Type=\"93\" Name=\"Scale\" Device=\"0\" Enabled=\"1\" Timebase=\"100000\" SplitMode=\"2\">"
            + "<Link Nr=\"0\" Dir=\"1\" Type=\"2\" PhysId=\"2181038080\" /></Module></IoConfiguration>");
        iocbgz module = Assert.IsType<iocbgz>(iocagx.iocbv(doc).ioccm[0]);
        Assert.Equal(SplitMode.Json_paths, module.Mode);
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        using (var host = new Form())
        {
            var page = Assert.IsType<iomfj>(window.iomao(module.Links[0]).iopc());
            host.Controls.Add(page);
            host.Show();
            page.iomax(module.Links[0], module);
            int requestId = (int)typeof(iomjl).GetField("iomdh", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
            page.iomac(null, requestId, new object[] { "{\"weight\": 12.5, \"stable\": true}" });

            var addAll = (Button)typeof(iomfj).GetField("addAllButton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
            Assert.True(addAll.Enabled);
            var answer = new Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                Button yes = Application.OpenForms.Cast<Form>().SelectMany(f => All(f)).OfType<Button>().FirstOrDefault(b => b.DialogResult == DialogResult.Yes || b.Text.Replace("&", "") == "Yes"); // Mono's message box answers by the button
                yes?.PerformClick();
            };
            answer.Start();
            // the button sits on the analog tab, which isn't the one shown: its click handler is called as the click would
            typeof(iomfj).GetMethod("OnAddAllJsonValuesClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(page, new object[] { addAll, System.EventArgs.Empty });
            answer.Dispose();
        }
        iocbha weight = Assert.IsAssignableFrom<iocbha>(module.Links[0].iocag[0]);
        Assert.Equal("weight", weight.JsonPath);
        Assert.Equal(DataType.Real, weight.iogt);
        iocbha stable = Assert.IsAssignableFrom<iocbha>(module.Links[0].iocah[0]);
        Assert.Equal("stable", stable.JsonPath);
        Assert.True(stable.Digital);
    }

    static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
}
