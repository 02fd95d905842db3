using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.GraphMan;
using Xunit;

namespace View.GraphMan.Tests
{
    /// <summary>
    /// The marker grid choice on the Trend graph and HD trend graph preference pages (Configure → Preferences): the
    /// page shows the stored choice, and a choice saved there is what a new view of that kind uses and what the page
    /// shows when it is opened again.
    /// </summary>
    public class MarkerGridPreferenceTests
    {
        static IViewPlugin Plugin(TestHost host)
        {
            string dir = Path.GetDirectoryName(typeof(MarkerGridPreferenceTests).Assembly.Location);
            Assembly asm = Assembly.LoadFrom(Path.Combine(dir, "View.GraphMan.dll"));
            var plugin = (IViewPlugin)Activator.CreateInstance(asm.GetCustomAttributes(typeof(ViewPluginClassAttribute), false)
                .Cast<ViewPluginClassAttribute>().Single(a => a.PluginType.Name == "GraphManViewPlugin").PluginType);
            plugin.SetHost(host);
            return plugin;
        }

        /// <summary>The client's preferences dialog: the plug-in's preferences, loaded; the page of the view type's node.</summary>
        static ComboBox MarkerGridCombo(IViewPlugin plugin, string viewType, out IViewPreferences prefs)
        {
            prefs = plugin.GetPreferences();
            prefs.LoadPreferences();
            string name = plugin.GetViews().Single(v => v.Type == viewType).DisplayName;
            Control page = prefs.Nodes.Single(n => n.NodeName == name).PreferencesControl;
            return (ComboBox)page.Controls.Find("cbMarkerGridVisibility", true).Single();
        }

        static void Choose(IViewPlugin plugin, string viewType, string item, string shownBefore)
        {
            ComboBox combo = MarkerGridCombo(plugin, viewType, out IViewPreferences prefs);
            Assert.Equal(shownBefore, combo.SelectedItem);
            combo.SelectedItem = item;
            prefs.SavePreferences();
            prefs.Dispose();
        }

        [Fact]
        public void TrendGraphPageShowsAndKeepsTheChoice()
        {
            var host = new TestHost();
            IViewPlugin plugin = Plugin(host);
            Choose(plugin, "TrendGraph", "Never", shownBefore: "Always");
            using (var view = (GraphManager)plugin.CreateView("TrendGraph"))
                Assert.Equal(MarkerGridVisibility.Never, view.Config.MarkerGridVisibility);
            Assert.Equal("Never", MarkerGridCombo(plugin, "TrendGraph", out _).SelectedItem);
        }

        [Fact]
        public void HdTrendGraphPageShowsAndKeepsTheChoice()
        {
            var host = new TestHost();
            IViewPlugin plugin = Plugin(host);
            // the HD default (marker grid on hover) shows no grid in these graphs
            Choose(plugin, "HdTrendGraph", "Manual", shownBefore: "Never");
            using (var view = (GraphManager)plugin.CreateView("HdTrendGraph"))
                Assert.Equal(MarkerGridVisibility.Manual, view.Config.MarkerGridVisibility);
            Assert.Equal("Manual", MarkerGridCombo(plugin, "HdTrendGraph", out _).SelectedItem);
        }
    }
}
