/*
 * Opens the editor's main form, fills the wizard's text boxes, radio button and check box, and
 * saves through the save object's SaveToFile. It then checks the XML file's name and nodes, opens
 * a new form on that file, and checks that the same controls come back filled. Every control is
 * reached by reflection on its private field name, so renaming a field in FormMain breaks these
 * tests at run time, not at compile time.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using RalsaVik;
using Xunit;

namespace RalsaVik.Tests
{
    // Drives the editor's wizard (run inside xvfb-run): its choices are saved to XML and opened again.
    public class WizardTests
    {
        /// <summary>
        /// Reads a private instance field by name; GetField returns null for an unknown name, so a
        /// wrong name fails with a NullReferenceException rather than an assertion message.
        /// </summary>
        private static object Member(object o, string name) =>
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        [Fact]
        public void NextStaysDisabledWhileTheFileNameIsIncomplete()
        {
            using (var form = new FormMain(false))
            {
                form.Show();
                // With the form just shown and no vendor, device or version text typed in, the
                // next button of the file name page must be disabled.
                Assert.False(((Button)Member(form, "buttonNext2")).Enabled);
            }
        }

        [Fact]
        public void WizardChoicesAreSavedToXmlAndOpenedAgain()
        {
            // A fixed folder under the temp path, shared by every run; CreateDirectory leaves an
            // existing folder as it is.
            var dir = Path.Combine(Path.GetTempPath(), "RalsaVik.Tests");
            Directory.CreateDirectory(dir);
            string file;
            using (var form = new FormMain(false))
            {
                form.Show();
                ((TextBox)Member(form, "tbVendorName")).Text = "Acme";
                ((TextBox)Member(form, "tbDeviceName")).Text = "Enc-1";
                ((TextBox)Member(form, "tbFileVersion")).Text = "1.02";
                ((Button)Member(form, "buttonNext2")).PerformClick();
                ((RadioButton)Member(form, "rbEncoderIncremental")).Checked = true;
                ((Button)Member(form, "buttonNext3")).PerformClick();
                ((CheckBox)Member(form, "cbIncResetOnN")).Checked = true;

                // what the Save button does once its dialog has chosen the folder
                var uco = Member(form, "_ucoefpe");
                // Only the folder is set here; the file name is built from the vendor, device and
                // version texts, as the name assertion below shows.
                uco.GetType().GetProperty("FilePath").SetValue(uco, dir);
                // SaveToFile must report success, or the test stops before any file checks.
                Assert.True((bool)uco.GetType().GetMethod("SaveToFile", new[] { typeof(bool) }).Invoke(uco, new object[] { true }));
                file = (string)uco.GetType().GetProperty("DestinationFullFileName").GetValue(uco);
                // The flag is cleared by reflection before the using block disposes the form, so
                // the form sees no unsaved changes when it closes.
                form.GetType().GetField("_unsavedChangesExist", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, false);
            }

            // Worked example: vendor Acme, device Enc-1 and version 1.02 give
            // Acme_Enc-1-v1.02.xml.
            Assert.Equal("Acme_Enc-1-v1.02.xml", Path.GetFileName(file));
            var xml = new XmlDocument();
            xml.Load(file);
            // Choosing the incremental encoder yields a Properties node named Mode4 and none named
            // Mode5, and the reset-on-N box becomes the Use_N property with value true under
            // Signals.
            Assert.NotNull(xml.SelectSingleNode("/Device/Properties[@Name='Mode4']"));
            Assert.Null(xml.SelectSingleNode("/Device/Properties[@Name='Mode5']"));
            Assert.Equal("true", xml.SelectSingleNode("/Device/Properties[@Name='Signals']/Property[@Name='Use_N']/@Value").Value);

            // FileToLoad is set in the object initializer, before Show, so the form opens that
            // file when shown.
            using (var form = new FormMain(false) { FileToLoad = file })
            {
                form.Show();
                Assert.Equal("Acme", ((TextBox)Member(form, "tbVendorName")).Text);
                Assert.Equal("1.02", ((TextBox)Member(form, "tbFileVersion")).Text);
                Assert.True(((RadioButton)Member(form, "rbEncoderIncremental")).Checked);
                Assert.True(((CheckBox)Member(form, "cbIncResetOnN")).Checked);
            }
        }
    }
}
