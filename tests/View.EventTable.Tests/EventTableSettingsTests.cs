/*
 * Loads View.EventTable.dll by path and reaches its settings class through reflection: LoadFromXml
 * builds settings from an EventTable element holding a Font string, and GetFont must return a font
 * of that size.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace View.EventTable.Tests
{
    public class EventTableSettingsTests
    {
        /// <summary>
        /// Loaded once for the class from the test assembly's own folder.
        /// </summary>
        static readonly Assembly Asm = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(typeof(EventTableSettingsTests).Assembly.Location), "View.EventTable.dll"));
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>A layout's saved font (Arial 14 pt) is the font the table's rows are drawn with.</summary>
        [Fact]
        public void LayoutFontIsTheRowsFont()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<EventTable><Font>Arial, 14pt</Font></EventTable>");
            Type settingsType = Asm.GetType("qualelia.View.EventTable.EventTableSettings", true);
            object settings = settingsType.GetMethod("LoadFromXml", All).Invoke(null, new object[] { doc.DocumentElement });
            var font = (Font)settingsType.GetMethod("GetFont", All).Invoke(settings, new object[] { false, false });
            // Compared to one decimal place, so a slightly rounded point size does not fail the
            // test.
            Assert.Equal(14f, font.SizeInPoints, 1);
        }
    }
}
