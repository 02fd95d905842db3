using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using Xunit;

namespace View.GraphMan.Tests
{
    /// <summary>
    /// The trend graph's Y axis preference page as Configure → Preferences… shows it: the plug-in's preferences
    /// loaded, the page taken from its node and docked in a panel of the dialog's size.
    /// </summary>
    public class PreferencePageLayoutTests
    {
        /// <summary>The test host, with the channel tree a client gives its views' value editors (a plain tree here).</summary>
        internal class PageHost : IViewHost3
        {
            readonly TestHost inner = new TestHost();
            public ITimeSynchronizer TimeSynchronizer => inner.TimeSynchronizer;
            public IDataProvider DataProvider => inner.DataProvider;
            public ImageList GetChannelImageList() => inner.GetChannelImageList();
            public string GetChannelIdFromClipboard(IDataObject dataObject) => null;
            public void Style(object control) { }
            public string HelpNamespace => string.Empty;
            public IChannelTree CreateChannelTree() => new Tree();
            public object GetService(Type serviceType) => inner.GetService(serviceType);
        }

        class Tree : IChannelTree
        {
            readonly TreeView view = new TreeView();
            public Control Control => view;
            public ChannelTreeFilter Filter { get; set; }
            public string SelectedChannel { get; set; }
            public bool MultiSelect { get; set; }
            public bool AllowDrag { get; set; }
            public string[] GetSelectedChannels() => new string[0];
            public void SelectChannels(string[] channels) { }
            public string AddSpecialNode(string text, Image image) { view.Nodes.Add(text); return "special" + view.Nodes.Count; }
            public event ChannelNodeEventHandler AfterSelect { add { } remove { } }
            public event EventHandler AfterSelectionChanged { add { } remove { } }
            public event ChannelNodeEventHandler DoubleClick { add { } remove { } }
        }

        static IViewPreferences LoadPreferences(IViewHost3 host = null)
        {
            string dir = Path.GetDirectoryName(typeof(PreferencePageLayoutTests).Assembly.Location);
            Assembly asm = Assembly.LoadFrom(Path.Combine(dir, "View.GraphMan.dll"));
            var attr = asm.GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Cast<ViewPluginClassAttribute>()
                .Single(a => a.PluginType.Name == "GraphManViewPlugin");
            var plugin = (IViewPlugin)Activator.CreateInstance(attr.PluginType);
            plugin.SetHost(host ?? new PageHost());
            IViewPreferences prefs = plugin.GetPreferences();
            prefs.LoadPreferences();
            return prefs;
        }

        static Control ShowYAxisPage(IViewPreferences prefs, out Form form)
        {
            return ShowPage(prefs.Nodes[0].Nodes.Single(n => n.NodeName == "Y Axis"), out form);
        }

        static Control ShowPage(IViewPreferencesNode node, out Form form)
        {
            Control page = node.PreferencesControl;
            form = new Form { ClientSize = new Size(720, 520) };
            var panel = new Panel { Dock = DockStyle.Fill };
            form.Controls.Add(panel);
            page.Dock = DockStyle.Fill;
            panel.Controls.Add(page);
            form.Show();
            for (int i = 0; i < 10; i++) Application.DoEvents();
            return page;
        }

        /// <summary>
        /// Pairs of visible controls of one parent whose bounds overlap, and controls outside their parent, in the page
        /// and its panels and group boxes (not inside the editors, whose parts are their own business).
        /// </summary>
        static void CollectFaults(Control parent, List<string> faults)
        {
            var shown = parent.Controls.Cast<Control>().Where(c => c.Visible).ToList();
            for (int i = 0; i < shown.Count; i++)
            {
                if (!parent.ClientRectangle.Contains(shown[i].Bounds))
                    faults.Add(shown[i].Name + " " + shown[i].Bounds + " outside " + parent.Name);
                for (int j = i + 1; j < shown.Count; j++)
                    if (shown[i].Bounds.IntersectsWith(shown[j].Bounds))
                        faults.Add(shown[i].Name + " " + shown[i].Bounds + " on " + shown[j].Name + " " + shown[j].Bounds);
                if (shown[i] is Panel || shown[i] is GroupBox)
                    CollectFaults(shown[i], faults);
            }
        }

        [Fact]
        public void YAxisPageShowsItsControlsApartAndKeepsAValueAfterOk()
        {
            IViewPreferences prefs = LoadPreferences();
            Control page = ShowYAxisPage(prefs, out Form form);
            var faults = new List<string>();
            CollectFaults(page, faults);
            Assert.True(faults.Count == 0, string.Join("\n", faults));
            Assert.True(page.Controls.Cast<Control>().Count(c => c.Visible) > 10);

            var flip = (CheckBox)page.Controls.Find("ckFlip", true).Single();
            Assert.Equal("Flip the axis", flip.Text);
            bool wanted = !flip.Checked;
            flip.Checked = wanted;
            prefs.SavePreferences();            // OK
            form.Close();
            prefs.Dispose();

            IViewPreferences again = LoadPreferences();
            page = ShowYAxisPage(again, out form);
            flip = (CheckBox)page.Controls.Find("ckFlip", true).Single();
            Assert.Equal(wanted, flip.Checked);
            flip.Checked = !wanted;             // the saved choice back as it was: the other tests' trend views read it
            again.SavePreferences();
            form.Close();
            again.Dispose();
        }

        /// <summary>
        /// The HD trend graph's Time page shows the HD time range editor with its unit box, the Length page the length
        /// unit, range, gap and modes; neither shows the other's fields.
        /// </summary>
        [Fact]
        public void HdTimeAndLengthPagesShowTheirOwnFields()
        {
            using (IHdReader reader = HdClient.CreateReader(HdUserType.PdaClient))
            {
                IViewPreferences prefs = LoadPreferences(new TestHost { Reader = reader });
                IViewPreferencesNode hd = prefs.Nodes.Single(n => n.NodeName == "HD trend graph");

                Control time = ShowPage(hd.Nodes.Single(n => n.NodeName == "Time"), out Form form);
                Assert.True(time.Controls.Find("cbTimeUnit", true).Single().Visible);
                Assert.False(time.Controls.Find("lblSeconds", true).Single().Visible);
                Assert.Empty(time.Controls.Find("tbTimeRange", true));      // the HD range editor in its place
                Assert.False(time.Controls.Find("pnlLength", true).Single().Visible);
                form.Close();

                Control length = ShowPage(hd.Nodes.Single(n => n.NodeName == "Length"), out form);
                Assert.True(length.Controls.Find("pnlLength", true).Single().Visible);
                Assert.Empty(length.Controls.Find("tbLengthRange", true));
                Assert.False(length.Controls.Find("pnlTime", true).Single().Visible);
                form.Close();
                prefs.Dispose();
            }
        }
    }
}
