/*
 * Checks that a pen width saved from the phasor diagram's preferences page shows again when the
 * page is reopened. The test changes the value, saves it, opens a fresh page and compares. A
 * finally block restores the first value so later runs start from it.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client.View;
using Xunit;

namespace View.PhasorDiagram.Tests
{
    public class PreferencesTests
    {
        /// <summary>
        /// Each call builds a new plug-in and host, so the second page can only show what
        /// SavePreferences stored, not the first page's control.
        /// </summary>
        static IViewPreferences OpenPreferences()
        {
            string dir = Path.GetDirectoryName(typeof(PreferencesTests).Assembly.Location);
            Assembly asm = Assembly.LoadFrom(Path.Combine(dir, "View.PhasorDiagram.dll"));
            var attr = (ViewPluginClassAttribute)asm.GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Single();
            var plugin = (IViewPlugin2)System.Activator.CreateInstance(attr.PluginType);
            var host = new TestHost();
            plugin.SetHost(host);
            // as the client's preferences dialog does: the preferences are loaded, then the page is shown
            IViewPreferences prefs = plugin.GetPreferences(host);
            prefs.LoadPreferences();
            return prefs;
        }

        static NumericUpDown PenWidth(IViewPreferences prefs)
            => (NumericUpDown)prefs.Nodes[0].PreferencesControl.Controls.Find("nudPenWidthPhasor", true).Single();

        // A plug-in's preferences page saved with OK shows the saved value when it is opened again.
        [Fact]
        public void PreferencesPageShowsTheSavedValue()
        {
            IViewPreferences first = OpenPreferences();
            // Picks a width different from the shown one: 3, or 4 when 3 is already shown.
            decimal shown = PenWidth(first).Value, width = shown == 3 ? 4 : 3;
            PenWidth(first).Value = width;
            first.SavePreferences();
            IViewPreferences again = OpenPreferences();
            try
            {
                Assert.Equal(width, PenWidth(again).Value);
            }
            finally
            {
                PenWidth(again).Value = shown;
                again.SavePreferences();
            }
        }
    }
}
