/*
 * Loads the phasor diagram plug-in the way the client does and checks that it offers its view. It
 * then finds out where the phasor graph draws by comparing pictures. The graph is printed before
 * and after the host's values change. Changed takes the bounding box of the pixels that differ,
 * and the box's shape and position identify each arrow.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.Utility;
using Xunit;

namespace View.PhasorDiagram.Tests
{
    public class JobTests
    {
        /// <summary>
        /// The plug-in assembly is expected next to the test assembly.
        /// </summary>
        static readonly string Dir = Path.GetDirectoryName(typeof(JobTests).Assembly.Location);

        static IViewPlugin2 LoadPlugin(IViewHost host)
        {
            // what the client's ViewPluginManager does: the class named by the assembly's attribute
            Assembly asm = Assembly.LoadFrom(Path.Combine(Dir, "View.PhasorDiagram.dll"));
            var attr = (ViewPluginClassAttribute)asm.GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Single();
            var plugin = (IViewPlugin2)Activator.CreateInstance(attr.PluginType);
            plugin.SetHost(host);
            return plugin;
        }

        [Fact]
        public void LoaderFindsThePluginAndCreatesThePhasorView()
        {
            IViewPlugin2 plugin = LoadPlugin(new TestHost());
            // Single also checks that the plug-in offers exactly one view.
            ViewInfo info = plugin.GetViews().Single();
            using (IView view = plugin.CreateView(info.Type))
            {
                Assert.Equal("PQU phasor diagram", view.ViewType);
                Assert.NotNull(view.MainControl);
            }
        }

        /// <summary>
        /// The host's grid is dropped on the view; after a time step the phasor graph draws the voltage
        /// L1 (230 V): at phase 0 as a horizontal arrow right of the centre, at +90° as a vertical one above it.
        /// </summary>
        [Fact]
        public void ViewDrawsThePhasorsOfTheHostsValues()
        {
            var host = new TestHost();
            using (IView view = LoadPlugin(host).CreateView("PQU phasor diagram", host))
            {
                view.MainControl.Size = new Size(500, 500);
                view.AddChannel(TestHost.GridId);
                // All searches nested controls at any depth, and the graph is matched by its type
                // name "PhasorGraph".
                var graph = All(view.MainControl).OfType<CustomPrintControlBase>().First(c => c.GetType().Name == "PhasorGraph");

                Bitmap empty = Draw(graph);
                // Per TestHost's mapping, [12:0] is the amplitude and [12:1] the phase of L1, with
                // the phase in radians.
                host.Values["[12:0]"] = 230; host.Values["[12:1]"] = 0;
                // TestHost channels sample at the end of the range read, so each advance picks up
                // the values set just before it.
                view.AdvanceTime(1000, false);
                Rectangle east = Changed(empty, Draw(graph));
                host.Values["[12:1]"] = Math.PI / 2;
                view.AdvanceTime(2000, false);
                Rectangle north = Changed(empty, Draw(graph));

                // A box more than four times as wide as it is high counts as a horizontal arrow.
                Assert.True(east.Width > 4 * east.Height, "east arrow " + east);
                Assert.True(north.Height > 4 * north.Width, "north arrow " + north);
                // The east arrow starts right of the north arrow's left edge. The north arrow's
                // box reaches from above the east arrow's top to below it, which puts it above the
                // centre.
                Assert.True(east.Left > north.Left && north.Bottom > east.Top && north.Top < east.Top, east + " / " + north);
            }
        }

        static Bitmap Draw(CustomPrintControlBase graph)
        {
            var bmp = new Bitmap(400, 400);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                graph.Print(g, new Rectangle(0, 0, 400, 400));
            }
            return bmp;
        }

        /// <summary>The bounds of the pixels that differ between the two pictures.</summary>
        static Rectangle Changed(Bitmap a, Bitmap b)
        {
            // r and bo start at -1 and stay there only when no pixel differs, which the assertion
            // rejects.
            int l = int.MaxValue, t = int.MaxValue, r = -1, bo = -1;
            for (int x = 0; x < a.Width; x++)
                for (int y = 0; y < a.Height; y++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y))
                    {
                        l = Math.Min(l, x); t = Math.Min(t, y); r = Math.Max(r, x); bo = Math.Max(bo, y);
                    }
            Assert.True(r >= 0, "nothing drawn");
            // FromLTRB takes an exclusive right and bottom, hence the +1. For example, a single
            // changed pixel at (5, 7) gives the rectangle (5, 7, 1, 1).
            return Rectangle.FromLTRB(l, t, r + 1, bo + 1);
        }

        /// <summary>
        /// Lists every descendant in pre-order, parent before its children, but not c itself.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> All(Control c)
            => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
    }
}
