/*
 * Runs the addressbook editor form against a temporary client root. The form reads a toc.ini
 * naming one project folder and lists that project's configuration and resource from a published
 * in-memory database. Once the resource is checked and Create is clicked, it writes the resource
 * addressbook and rewrites the toc.ini with the new file name. Parallel runs are switched off, so
 * the published databases and the root path set by reflection are not shared between concurrent
 * tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using LPBObjectDBAccessLib;
using qualelia.IoConfiguration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace qualelia.Client.XPactAdb.Tests
{
    public class XPactAdbFormTests
    {
        [Fact]
        public void EditorReadsProjectFromTocAndCreatesTheCheckedBooks()
        {
            string root = Path.Combine(Path.GetTempPath(), "xpadb-form-" + Guid.NewGuid().ToString("N"));
            string projLoc = Path.Combine(root, "project");
            // The type is looked up by name and SetRootPath is called by reflection.
            // AddressbookPath is read afterwards, so it lies under the temporary root.
            typeof(XPactAdbForm).Assembly.GetType("qualelia.Utility.ClientPath").GetMethod("SetRootPath").Invoke(null, new object[] { root });
            string adbPath = XPactAdbForm.AddressbookPath;

            // the table of contents the I/O manager hands over: one project folder, no books yet
            CXPAdvProject toc = new CXPAdvProject { Locations = new[] { new CXPAdvProjectLocation(projLoc) } };
            toc.SaveIniFile(Path.Combine(adbPath, "toc.ini"));

            // the project database: configuration CFG1 with resource RES1, and its name table
            PBObjectDatabase db = new PBObjectDatabase();
            db.AddRow("CONFIGURATION", 7, "CFG1");
            db.AddRow("RESOURCE", 11, "RES1", 7);
            db.AddRow("LANGUAGE", "de");
            // The uppercased path is the key for both the Publish here and the Publish with null
            // after the form closes.
            string dbPath = Path.Combine(projLoc, "db\\proj.mdb").ToUpper();
            PBObjectDatabase.Publish(dbPath, db);
            string names = Path.Combine(projLoc, "CFG1.L2C\\RES1.L2R\\public\\_code\\mbrt\\RTNameSF_PDA.csv");
            Directory.CreateDirectory(Path.GetDirectoryName(names));
            File.WriteAllText(names, "RTNameSF_PDA\r\nName,Level,Type,Type Kind,Numerical Type,EP-Nr.,Offset,Size,Longname\r\n" +
                "Main,1,MAIN,1,0,0,0,0,\r\nSpeed,2,REAL,128,10,1,16,4,Speed\r\n");

            using (XPactAdbForm form = new XPactAdbForm(false))
            {
                form.Show();
                // First throws when no button has this text, so a renamed button makes the test
                // fail here.
                Button Find(string text) => form.Controls.OfType<Button>().First(b => b.Text == text);
                TreeControl tree = form.Controls.OfType<TreeControl>().First();
                Find("Read projects").PerformClick();
                Assert.Equal("CFG1", tree.Nodes[0].Text);
                Assert.Equal("RES1", tree.Nodes[0].Nodes[0].Text);
                // The toc.ini names no file for the resource yet, so it starts unchecked.
                Assert.False(tree.Nodes[0].Nodes[0].Checked);

                tree.Nodes[0].Nodes[0].Checked = true;
                Find("Create").PerformClick();
                // Both flags must be set after Create.
                Assert.True(form.HasChanged);
                Assert.True(form.ConfigurationsChanged);
            }
            PBObjectDatabase.Publish(dbPath, null);

            Assert.Contains("\tSpeed\tREAL\t10\t1\t16\tSpeed", File.ReadAllLines(Path.Combine(adbPath, "CFG1-RES1.adr")));
            // Reading the rewritten toc.ini back shows that the form kept the project location and
            // stored the new file name on the resource.
            CXPAdvProject written = CXPAdvProject.LoadIniFile(Path.Combine(adbPath, "toc.ini"));
            Assert.Equal(projLoc, written.Locations.Single().Path);
            Assert.Equal("CFG1-RES1.adr", written.Configurations.Single().Resources.Single().FileName);
            Directory.Delete(root, true);
        }
    }
}
