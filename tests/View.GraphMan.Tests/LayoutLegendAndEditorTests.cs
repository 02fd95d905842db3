/*
 * Tests the GraphMan view plug-in as the client loads it: from View.GraphMan.dll beside the test
 * assembly, given a host, with its view docked in a shown 800 × 500 form. Each view test disposes
 * the view and then the form in a finally block, so a failed assertion still releases them.
 * Reflection helpers reach the private graph, axis and channel lists. The tests cover channel
 * references released when a layout loads, custom legend text, HD drag refusal and the paint style
 * drop-down.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.GraphMan;
using Xunit;

namespace View.GraphMan.Tests
{
    /// <summary>The test's host that counts the references its data provider hands out and takes back.</summary>
    class CountingHost : TestHost, IDataProvider2
    {
        /// <summary>
        /// Running sums of the ids passed to each call, not counts of calls; a test reads them once
        /// after one load.
        /// </summary>
        public int Added, Removed;
        /// <summary>
        /// Listing IDataProvider2 again on this class makes calls through that interface reach
        /// these hiding members instead of TestHost's; the base still fills in the channel infos.
        /// </summary>
        public new void AddReferencesEx(string[] ids, out IChannelInfo2[] infos) { Added += ids.Length; base.AddReferencesEx(ids, out infos); }
        public new void RemoveReferences(string[] ids) { Removed += ids.Length; }
    }

    public class LayoutLegendAndEditorTests
    {
        /// <summary>
        /// Walks from the runtime type up through its bases, each level looked at once because of
        /// DeclaredOnly; at each level a property wins over a field of the same name, and
        /// MissingMemberException follows if no level has either.
        /// </summary>
        static object Get(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                var p = t.GetProperty(name, all);
                if (p != null) return p.GetValue(o);
                var f = t.GetField(name, all);
                if (f != null) return f.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        static Assembly GraphManAssembly =>
            Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(typeof(LayoutLegendAndEditorTests).Assembly.Location), "View.GraphMan.dll"));

        /// <summary>A view of the plug-in on a shown form, as the client opens it.</summary>
        static GraphManager Open(string type, TestHost host, out Form form)
        {
            // Single throws unless exactly one assembly-level ViewPluginClassAttribute names a
            // type called GraphManViewPlugin.
            var attr = GraphManAssembly.GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Cast<ViewPluginClassAttribute>()
                .Single(a => a.PluginType.Name == "GraphManViewPlugin");
            var plugin = (IViewPlugin)Activator.CreateInstance(attr.PluginType);
            plugin.SetHost(host);
            IView view = plugin.CreateView(type);
            form = new Form { ClientSize = new Size(800, 500) };
            view.MainControl.Dock = DockStyle.Fill;
            form.Controls.Add(view.MainControl);
            // The form is shown so the view's controls get handles and a layout before any test
            // acts on them.
            form.Show();
            return (GraphManager)view;
        }

        /// <summary>
        /// Graphs[0], then its first Y axis, then that axis's first channel reference; it throws on
        /// a view with no channel, so callers add one first.
        /// </summary>
        static ChannelRef FirstChannel(GraphManager view) =>
            (ChannelRef)((IList)Get(((IList)Get(view.Graphs[0], "yAxises"))[0], "channelRefs"))[0];

        /// <summary>A saved layout loaded into a view showing "Sine" gives back the reference of the channel it replaces.</summary>
        [Fact]
        public void LoadingALayoutReleasesTheReplacedChannels()
        {
            var host = new CountingHost();
            GraphManager view = Open("TrendGraph", host, out Form form);
            try
            {
                view.AddChannel("Sine");
                var text = new StringWriter();
                using (var writer = new XmlTextWriter(text))
                    view.SaveToXml(writer);
                var doc = new XmlDocument();
                doc.LoadXml(text.ToString());

                view.LoadFromXml(doc);

                // Example: AddChannel takes one reference, and loading the saved layout takes one
                // more for its Sine channel, giving 2; the replaced channel gives back 1.
                Assert.Equal(2, host.Added);
                Assert.Equal(1, host.Removed);
            }
            finally
            {
                view.Dispose();
                form.Dispose();
            }
        }

        /// <summary>A custom legend with braces in its text shows them.</summary>
        [Fact]
        public void CustomLegendShowsBracesOfItsText()
        {
            GraphManager view = Open("TrendGraph", new TestHost(), out Form form);
            try
            {
                view.AddChannel("Sine");
                // The expected text below has the name and unit in place of %n and %u, with the
                // braces kept as written.
                view.CustomLegend.SetFormatString("%n {%u}");
                Assert.Equal("Sine {bar}", view.CustomLegend.GenerateText(FirstChannel(view), false));
            }
            finally
            {
                view.Dispose();
                form.Dispose();
            }
        }

        /// <summary>Once acquisition stops, the x2 text shows the marker's position again, though the markers did not move.</summary>
        [Fact]
        public void CustomLegendShowsX2AfterRealTimeStops()
        {
            GraphManager view = Open("TrendGraph", new TestHost(), out Form form);
            try
            {
                view.AddChannel("Sine");
                var legend = view.CustomLegend;
                legend.SetFormatString("%x2");
                // 10000000 and 20000000 ticks are 1 s and 2 s, the two marker positions.
                long[] x = { 10000000, 20000000 };
                double[] scale = { 0, 0 };
                // With the last argument true, x2 shows "-"; with false, the same positions give a
                // real text.
                legend.GenerateXTexts(x, scale, true);
                Assert.Equal("-", legend.GenerateText(FirstChannel(view), true));

                legend.GenerateXTexts(x, scale, false);
                Assert.NotEqual("-", legend.GenerateText(FirstChannel(view), false));
            }
            finally
            {
                view.Dispose();
                form.Dispose();
            }
        }

        /// <summary>A graph drag whose payload cannot be read is refused by the HD trend, not thrown at.</summary>
        [Fact]
        public void HdTrendRefusesAnUnreadableGraphDrag()
        {
            GraphManager view = Open("HdTrendGraph", new TestHost(), out Form form);
            try
            {
                // The format is the name the drag object is looked up by, but its payload is a
                // plain string and cannot be read as a drag object.
                var data = new DataObject(typeof(GraphManDragObject).FullName, "unreadable");
                Assert.False(GraphManDragObject.IsDragObjectSupported(data, view));
            }
            finally
            {
                view.Dispose();
                form.Dispose();
            }
        }

        /// <summary>The style drop-down opens without a channel as the editor's value, offering the line styles.</summary>
        [Fact]
        public void PaintStyleDropDownOpensWithoutAChannel()
        {
            // The true argument lets Activator use a non-public constructor.
            var edit = (DevExpress.XtraEditors.ComboBoxEdit)Activator.CreateInstance(
                GraphManAssembly.GetType("qualelia.View.GraphMan.PaintStyleComboEdit"), true);
            var form = new Form();
            try
            {
                form.Controls.Add(edit);
                form.Show();
                // The popup opens with no value set on the editor, and the assertion below expects
                // four style items.
                edit.ShowPopup();
                Assert.Equal(4, edit.Properties.Items.Count);
                edit.ClosePopup();
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
