using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.GraphMan;
using Xunit;

namespace View.GraphMan.Tests
{
    /// <summary>ManualScrollPanel.cs and Scalers.cs.</summary>
    public class ScrollPanelAndScalerTests
    {
        static object Get(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(o);
                var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null) return p.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        /// <summary>The live trend in a 300 × 400 form, laid out top to bottom (graphs side by side), with six graphs.</summary>
        static IView OpenPortraitTrend(out Form form, out ScrollBar bar, out object panel)
        {
            string dir = Path.GetDirectoryName(typeof(ScrollPanelAndScalerTests).Assembly.Location);
            Assembly asm = Assembly.LoadFrom(Path.Combine(dir, "View.GraphMan.dll"));
            var attr = asm.GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Cast<ViewPluginClassAttribute>()
                .Single(a => a.PluginType.Name == "GraphManViewPlugin");
            var plugin = (IViewPlugin)Activator.CreateInstance(attr.PluginType);
            plugin.SetHost(new TestHost());
            IView view = plugin.CreateView("TrendGraph");
            form = new Form { ClientSize = new Size(300, 400) };
            view.MainControl.Dock = DockStyle.Fill;
            form.Controls.Add(view.MainControl);
            form.Show();
            var manager = (GraphManager)view;
            manager.LayoutType = LayoutType.TopToBottom;
            for (int i = 0; i < 6; i++)
                manager.AddChannel("Sine", true, true);
            Application.DoEvents();
            panel = Get(manager, "scrollPanel");
            bar = (ScrollBar)Get(panel, "hScroll");
            return view;
        }

        /// <summary>
        /// Selecting the first graph's signal (as the marker grid does) after the last graph was added and scrolled into
        /// view: the first graph's content lies less than the 5 pixel margin from the left edge, and the bar goes back to
        /// 0 (it threw ArgumentOutOfRangeException on a negative value).
        /// </summary>
        [Fact]
        public void SelectingTheFirstGraphScrollsBackToTheLeftEdge()
        {
            IView view = OpenPortraitTrend(out Form form, out ScrollBar bar, out object panel);
            try
            {
                Assert.True(bar.Visible);
                Assert.True(bar.Value > 0);
                var manager = (GraphManager)view;
                manager.SetSelectedChannel(manager.Graphs[0].yAxises[0].channelRefs[0], null);
                Assert.Equal(0, bar.Value);
            }
            finally
            {
                view.Dispose();
                form.Dispose();
            }
        }

        /// <summary>
        /// The wheel turned towards the user over the horizontal bar, once past the last graph: the bar stops at the last
        /// valid position (Maximum − LargeChange + 1), so the last graph stays in view.
        /// </summary>
        [Fact]
        public void WheelPastTheLastGraphStopsAtTheLastPage()
        {
            IView view = OpenPortraitTrend(out Form form, out ScrollBar bar, out object panel);
            try
            {
                Assert.True(bar.Visible);
                for (int i = 0; i < 5; i++)
                    ((qualelia.View.GraphMan.Common.IMouseWheelHandler)panel).HandleMouseWheel(
                        new HandledMouseEventArgs(MouseButtons.None, 0, 10, 10, -120));
                Assert.Equal(bar.Maximum - bar.LargeChange + 1, bar.Value);
            }
            finally
            {
                view.Dispose();
                form.Dispose();
            }
        }

        /// <summary>The log scale's margin widens data from 0.1 to 0.6 (span below 1) on both sides.</summary>
        [Fact]
        public void LogScaleMarginWidensASpanBelowOne()
        {
            double min = 0.1, max = 0.6;
            new ScaleLogDouble(0.01, 10).AddMargin(ref min, ref max);
            Assert.True(min < 0.1, "min " + min);
            Assert.True(max > 0.6, "max " + max);
        }
    }
}
