using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.View;
using Xunit;

namespace View.FlexibleDiagram.Tests
{
    public class JobTests
    {
        static readonly string Dir = Path.GetDirectoryName(typeof(JobTests).Assembly.Location);

        static IViewPlugin2 LoadPlugin(IViewHost host)
        {
            // what the client's ViewPluginManager does: the class named by the assembly's attribute
            Assembly asm = Assembly.LoadFrom(Path.Combine(Dir, "View.FlexibleDiagram.dll"));
            var attr = (ViewPluginClassAttribute)asm.GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Single();
            var plugin = (IViewPlugin2)Activator.CreateInstance(attr.PluginType);
            plugin.SetHost(host);
            return plugin;
        }

        [Fact]
        public void LoaderFindsThePluginAndCreatesTheDiagramView()
        {
            IViewPlugin2 plugin = LoadPlugin(new TestHost());
            ViewInfo info = plugin.GetViews().Single();
            using (IView view = plugin.CreateView(info.Type))
            {
                Assert.Equal("FlexibleDiagramViewPQU", view.ViewType);
                Assert.NotNull(view.MainControl);
            }
        }

        /// <summary>
        /// A channel of the host is dropped on the diagram. A plain curve needs the licence the host grants
        /// (the client asks the server, whose stand-in refuses): unlicensed the drop adds no curve; licensed
        /// the curve's plot data follows the value the host hands it at each time step. (Painting the curve
        /// goes through gdi32, which Mono lacks, so the test reads the data the painter is given.)
        /// </summary>
        [Fact]
        public void ViewPlotsTheHostsValues()
        {
            var host = new TestHost();
            using (IView view = LoadPlugin(host).CreateView("FlexibleDiagramView", host))
            {
                view.MainControl.Size = new Size(600, 400);
                host.Values["[1:0]"] = 10;
                view.AddChannel("[1:0]");
                Assert.Null(Curve(view));

                ((ILicensedView)view).Licensed = true;
                view.AddChannel("[1:0]");
                object curve = Curve(view);
                Assert.Equal(new[] { 10.0 }, Advance(view, curve));
                host.Values["[1:0]"] = 90;
                Assert.Equal(new[] { 90.0 }, Advance(view, curve));
            }
        }

        /// <summary>
        /// Properties → Items → Add cursor, then Add harmonics on a PQU diagram: each adds its entry to the tree and
        /// shows its page (the cursor's; "Spectrum 1" with its captioned grid of harmonics inside its group, below the
        /// group's caption), and OK returns to the view, which then holds both (besides its interactive marker).
        /// </summary>
        [Fact]
        public void ItemsMenuAddsACursorAndHarmonics()
        {
            var host = new TestHost();
            IViewPlugin2 plugin = LoadPlugin(host);
            using (IView view = plugin.CreateView(plugin.GetViews().Single().Type))
            {
                var shown = new List<string>();
                Exception error = null;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    Form form = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "FDPropertiesForm");
                    try
                    {
                        foreach (string item in new[] { "tsmiCursorAdded", "tsmiHarmonicsAdded" })
                        {
                            ((ToolStripMenuItem)Get(form, item)).PerformClick();
                            Node node = ((TreeControl)Get(form, "propTree")).SelectedNode;
                            Control page = ((IViewPreferencesNode)node.Tag).PreferencesControl;
                            shown.Add(node.Text + ": " + page.GetType().Name);
                        }
                        var harmonics = (DataGridView)Get(((IViewPreferencesNode)((TreeControl)Get(form, "propTree")).SelectedNode.Tag).PreferencesControl, "gridControlLabels");
                        shown.Add(string.Join(", ", harmonics.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.HeaderText))
                            + " rows: " + harmonics.RowCount + " below " + harmonics.Parent.Text + ": " + harmonics.Parent.DisplayRectangle.Contains(harmonics.Bounds));
                    }
                    catch (Exception ex) { error = ex; }
                    ((Button)Get(form, "btOk")).PerformClick();
                };
                timer.Start();
                view.GetType().GetMethod("ShowProperties").Invoke(view, new object[] { null });
                Assert.Null(error);
                Assert.Equal(new[] { "Marker 1 (201): ControlCursor", "Spectrum 1 (1): ControlCurves", "Harmonic, Label, Enabled rows: 51 below Signals: True" }, shown);
                Assert.Equal(new[] { "ItemCurve", "ItemCursor", "ItemCursor" },
                    ((IEnumerable)Get(Get(Get(view, "manager"), "AcManager"), "Items")).Cast<object>().Select(i => i.GetType().Name));
            }
        }

        /// <summary>
        /// Two channels are dropped on a diagram whose first value axis carries no curve and whose second one does:
        /// the drop dialog puts the new curve on the free first axis, and OK keeps the second axis with its curve.
        /// </summary>
        [Fact]
        public void DroppedChannelsOnAFreeAxisKeepTheOtherAxis()
        {
            var host = new TestHost();
            foreach (string id in new[] { "[1:0]", "[1:1]", "[1:2]", "[1:3]" })
                host.Values[id] = 1;
            IViewPlugin2 plugin = LoadPlugin(host);
            var layout = new XmlDocument();
            using (IView view = plugin.CreateView("FlexibleDiagramView", host))
            {
                view.MainControl.Size = new Size(600, 400);
                ((ILicensedView)view).Licensed = true;
                view.AddChannel("[1:0]");   // on the first value axis
                view.AddChannel("[1:1]");   // the first one is used: on a new second axis
                var text = new StringWriter();
                using (var w = new XmlTextWriter(text))
                    view.SaveToXml(w);
                layout.LoadXml(text.ToString());
            }
            XmlNode firstCurve = layout.SelectSingleNode("//Items/Curve");
            firstCurve.ParentNode.RemoveChild(firstCurve);

            using (IView view = plugin.CreateView("FlexibleDiagramView", host))
            {
                view.MainControl.Size = new Size(600, 400);
                ((ILicensedView)view).Licensed = true;
                view.LoadFromXml(layout);
                object manager = Get(view, "manager");
                manager.GetType().GetProperty("DragStrings").SetValue(manager, new[] { "[1:2]", "[1:3]" });
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    Form form = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "FormDropCurve");
                    ((Button)Get(form, "btnOK")).PerformClick();
                };
                timer.Start();
                manager.GetType().GetMethod("DropCurve").Invoke(manager, new object[] { null });

                object acManager = Get(manager, "AcManager");
                Assert.Equal(2, ((IList)Get(acManager, "ValueAxes")).Count);
                List<object> curves = ((IEnumerable)Get(acManager, "Items")).Cast<object>()
                    .Where(i => i.GetType().Name == "ItemCurve").Select(c => Get(c, "Settings")).ToList();
                Assert.Equal(2, curves.Count);
                object kept = curves.Single(cs => ((IEnumerable)Get(cs, "CurveEntries")).Cast<object>().Any(ce => (string)Get(ce, "SignalId") == "[1:1]"));
                Assert.Equal(1, (int)Get(kept, "YAxis"));
            }
        }

        /// <summary>
        /// Two channels are dropped on an empty diagram: the drop dialog lists both, and OK puts both into the new curve.
        /// (The channels hold no values, so the chart paints no curve through gdi32, which the test's folder lacks.)
        /// </summary>
        [Fact]
        public void DroppedChannelsReachTheCurve()
        {
            var host = new TestHost();
            using (IView view = LoadPlugin(host).CreateView("FlexibleDiagramView", host))
            {
                view.MainControl.Size = new Size(600, 400);
                ((ILicensedView)view).Licensed = true;
                object manager = Get(view, "manager");
                manager.GetType().GetProperty("DragStrings").SetValue(manager, new[] { "[1:0]", "[1:1]" });
                int rows = -1;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    Form form = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "FormDropCurve");
                    rows = ((DataGridView)Get(Get(form, "control"), "gridControlLabels")).RowCount;
                    ((Button)Get(form, "btnOK")).PerformClick();
                };
                timer.Start();
                manager.GetType().GetMethod("DropCurve").Invoke(manager, new object[] { null });

                Assert.Equal(2, rows);
                Assert.Equal(new[] { "[1:0]", "[1:1]" },
                    ((IEnumerable)Get(Get(Curve(view), "Settings"), "CurveEntries")).Cast<object>().Select(ce => (string)Get(ce, "SignalId")));
            }
        }

        static long t = 10000000;

        static object Get(object o, string name)
        {
            for (Type ty = o.GetType(); ty != null; ty = ty.BaseType)
            {
                const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
                FieldInfo f = ty.GetField(name, all);
                if (f != null) return f.GetValue(o);
                PropertyInfo p = ty.GetProperty(name, all);
                if (p != null) return p.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        static object Curve(IView view)
            => ((IEnumerable)Get(Get(Get(view, "manager"), "AcManager"), "Items")).Cast<object>().FirstOrDefault(i => i.GetType().Name == "ItemCurve");

        /// <summary>Time steps until the diagram's update interval has passed; the values of the curve's newest plot data.</summary>
        static double[] Advance(IView view, object curve)
        {
            for (int i = 0; i < 3; i++)
            {
                t += 10000000;
                ((IMultiSourceView)view).AdvanceTime(new[] { new AdvanceInfo(t, false) });
                Thread.Sleep(600);
            }
            object data = ((IEnumerable)Get(curve, "newData")).Cast<object>().Last();
            return ((IEnumerable<double>)Get(data, "signalData")).ToArray();
        }
    }
}
