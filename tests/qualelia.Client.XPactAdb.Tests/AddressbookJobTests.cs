/*
 * Drives addressbook generation from start to finish. A progress form runs as a modal dialog and
 * turns a name-table CSV in a temporary project folder into a resource addressbook, a toc.ini and
 * a zip. The same form reports a project database it cannot open through exactly one message box.
 * The generator builds a reflective-memory addressbook from an in-memory project database,
 * published under the path that the COM access opens. Each test works in its own GUID-named
 * temporary folder and deletes it at the end. Results are read back from files, from a one-element
 * success array and from a reporter that records phase names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using LPBObjectDBAccessLib;
using qualelia.IoConfiguration;
using Xunit;

namespace qualelia.Client.XPactAdb.Tests
{
    public class AddressbookJobTests
    {
        /// <summary>
        /// The first line is the title and the second the header. In the rows after them, Level
        /// gives the nesting: 1 for blocks, 2 for their members, 3 for the children of an array or
        /// struct. Counts spans three rows (the array, its range and its element type), and Empty
        /// is a struct with no members.
        /// </summary>
        const string NameTable =
            "RTNameSF_PDA\r\n" +
            "Name,Level,Type,Type Kind,Numerical Type,EP-Nr.,Offset,Size,Longname\r\n" +
            "Main,1,MAIN,1,0,0,0,0,\r\n" +
            "Speed,2,REAL,128,10,1,16,4,\"Speed, actual\"\r\n" +
            "Counts,2,ARRAY,256,0,0,0,0,Counters\r\n" +
            "Counts,3,[0..3],512,0,0,0,0,\r\n" +
            "Counts,3,DINT,128,8,1,20,4,\r\n" +
            "Motor.1,2,T_MOTOR,32,0,0,0,0,\r\n" +
            "On,3,BOOL,128,1,1,40,1,Motor on\r\n" +
            "Empty,2,T_EMPTY,32,0,0,0,0,\r\n" +
            "Var10,2,INT,128,4,1,42,2,\r\n" +
            "Var9,2,INT,128,4,1,44,2,\r\n" +
            "Globals,1,GV,2,0,0,0,0,\r\n" +
            "Limit,2,REAL,128,10,2,0,4,\r\n";

        /// <summary>
        /// Drops the first four lines, so the returned array starts at the NrBlocks line that the
        /// reflective-memory test compares first.
        /// </summary>
        static string[] Body(string file)
        {
            // the header's first five lines carry the builder version, the time and the paths
            return File.ReadAllLines(file).Skip(4).ToArray();
        }

        [Fact]
        public void ProgressFormCreatesResourceAddressbookTocAndZip()
        {
            string root = Path.Combine(Path.GetTempPath(), "xpadv-job-" + Guid.NewGuid().ToString("N"));
            string projLoc = Path.Combine(root, "project");
            string destDir = Path.Combine(root, "adb");
            string destZip = Path.Combine(root, "adb.zip");
            Directory.CreateDirectory(destDir);
            // An empty leftover addressbook in the destination folder. The assertion further down
            // expects it to be gone, so the form clears old .adr files before it writes.
            File.WriteAllText(Path.Combine(destDir, "stale.adr"), "");

            // the name table where the form looks for it (folders when MONO_IOMAP maps the backslashes)
            string toc = Path.Combine(projLoc, "CFG1.L2C\\RES1.L2R\\public\\_code\\mbrt\\RTNameSF_PDA.csv");
            Directory.CreateDirectory(Path.GetDirectoryName(toc));
            File.WriteAllText(toc, NameTable);

            CXPAdvProject project = new CXPAdvProject { Locations = new[] { new CXPAdvProjectLocation(projLoc) }, ExtraLanguage = "de" };
            CXPAdvConfig config = new CXPAdvConfig("CFG1", 7, 0);
            CXPAdvResource resource = new CXPAdvResource(config, "RES1");
            config.Resources.Add(resource);
            project.Configurations.Add(config);

            // A one-element array that serves as the slot where the form stores its overall
            // success. It is read only after the dialog has closed.
            bool[] success = new bool[1];
            // ShowDialog runs the whole job and must end with OK. The using block disposes the
            // form afterwards.
            using (XPAdvProgressForm form = new XPAdvProgressForm(project, new List<CXPAdvResource> { resource },
                new List<CXPAdvRfmVars>(), destDir, destZip, success))
                Assert.Equal(DialogResult.OK, form.ShowDialog());

            Assert.True(success[0]);
            // The form records the generated file name on the resource: the configuration and
            // resource names joined by a hyphen.
            Assert.Equal("CFG1-RES1.adr", resource.FileName);
            string[] res = File.ReadAllLines(Path.Combine(destDir, "CFG1-RES1.adr"));
            Assert.StartsWith("Author:\tX-Pact advanced addressbook builder v", res[0]);
            Assert.Equal("Resource:\tCFG1.RES1", res[3]);
            // 2 counts the two level-1 rows, Main and Globals.
            Assert.Equal("NrBlocks:\t2", res[4]);
            // The expected lines show several rules. The quoted Longname keeps its comma. The
            // three Counts rows merge into one array line that ends with the element count 4. Var9
            // comes before Var10, which plain character order would reverse. Motor.1, the member
            // with children, follows the plain members, and its dot is written as "\.". The
            // memberless Empty struct leaves no line at all.
            Assert.Equal(new[] {
                "",
                "Main\t9\t4\t1",
                "\tCounts\tARRAY [0..3] OF DINT\t8\t1\t20\tCounters\t4",
                "\tSpeed\tREAL\t10\t1\t16\tSpeed, actual",
                "\tVar9\tINT\t4\t1\t44\t",
                "\tVar10\tINT\t4\t1\t42\t",
                "\tMotor\\.1\t23\t1\t0",
                "\t\tOn\tBOOL\t1\t1\t40\tMotor on",
                // top-level blocks stay in file order: only their contents are sorted
                "Globals\t3\t1\t0",
                "\tLimit\tREAL\t10\t2\t0\t" }, res.Skip(5));

            Assert.False(File.Exists(Path.Combine(destDir, "stale.adr")));
            Assert.True(File.Exists(Path.Combine(destDir, "toc.ini")));
            // Both name lists are sorted, so the order of entries inside the zip does not matter.
            using (ZipFile zip = new ZipFile(destZip))
                Assert.Equal(new[] { "toc.ini", "CFG1-RES1.adr" }.OrderBy(n => n),
                    zip.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n));
            Directory.Delete(root, true);
        }

        [Fact]
        public void ProgressFormReportsProjectDatabaseThatCannotBeOpened()
        {
            string root = Path.Combine(Path.GetTempPath(), "xpadv-nodb-" + Guid.NewGuid().ToString("N"));
            string destDir = Path.Combine(root, "adb");
            Directory.CreateDirectory(destDir);
            // a project without its db\proj.mdb
            CXPAdvProject project = new CXPAdvProject { Locations = new[] { new CXPAdvProjectLocation(Path.Combine(root, "project")) }, ExtraLanguage = "de" };
            CXPAdvConfig config = new CXPAdvConfig("CFG1", 7, 0);
            // The configuration has reflective-memory variables but no resources. The only work
            // the form can do therefore needs the project database, which does not exist.
            config.RfmVars = new CXPAdvRfmVars(config);
            project.Configurations.Add(config);

            List<string> boxes = new List<string>();
            using (XPAdvProgressForm form = new XPAdvProgressForm(project, new List<CXPAdvResource>(),
                new List<CXPAdvRfmVars> { config.RfmVars }, destDir, null, new bool[1]))
            {
                // A WinForms timer ticks on the UI thread, so it fires inside the modal loop of
                // ShowDialog. Every 100 ms it records and closes every other open form (the
                // message boxes), letting the dialog finish without a user.
                Timer answer = new Timer { Interval = 100 };
                answer.Tick += (s, e) =>
                {
                    // ToArray copies the list, because closing a box changes OpenForms during the
                    // loop.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray())
                    {
                        // Mono's message box keeps its text in a field
                        FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        // Falls back to the window text when the box type has no such field.
                        boxes.Add(text != null ? (string)text.GetValue(box) : box.Text);
                        box.Close();
                    }
                };
                // The timer starts only once the form is shown, so the modal loop is already
                // pumping when the first tick arrives.
                form.Shown += (s, e) => answer.Start();
                form.ShowDialog();
                answer.Dispose();
            }
            // Exactly one box is expected, and its text names the reflective memory.
            Assert.Single(boxes);
            Assert.Contains("Reflective memory", boxes[0]);
            Directory.Delete(root, true);
        }

        /// <summary>
        /// A reporter that keeps each phase name in call order and ignores progress counts.
        /// </summary>
        class Progress : IXPAdvProgressReporter
        {
            public readonly List<string> Phases = new List<string>();
            public void StartPhase(string phase, int phaseSize) { Phases.Add(phase); }
            public void UpdateProgress(int progress) { }
        }

        [Fact]
        public void GeneratorCreatesReflectiveMemoryAddressbookFromProjectDatabase()
        {
            string projLoc = Path.Combine(Path.GetTempPath(), "xpadv-rfm-" + Guid.NewGuid().ToString("N"));
            string destFile = Path.Combine(projLoc, "adb", "CFG1-RfmVars.adr");
            // the project database: one global variable instance on shared memory 3
            PBObjectDatabase db = new PBObjectDatabase();
            db.AddRow("CFG_SHM", 7, 3, 1, "SHM_A", 2);
            db.AddRow("CFG_SHM", 7, 4, 2, "SHM_B", 1);
            db.AddRow("GLOBAL_VAR", 100, "GV1", "SHM_A", 7);
            db.AddRow("GLOBAL_VAR", 101, "GV2", "SHM_B", 7);
            // The only instance row is Inst1, of GV1, with type T_RFM. GV2 has no instance, and
            // the expected output has one block.
            db.AddRow("GLOBAL_VAR_INST", "Inst1", 100, 1, "GV1", "T_RFM");
            db.AddRow("DATATYPE_VAR", "T_RFM", "Speed", 1, 0, "", "REAL");
            db.AddRow("DATATYPE_VAR", "T_RFM", "Flags", 2, 1, "[0..3]", "INT");
            db.AddRow("DATATYPE_VAR", "T_RFM", "Pos", 3, 2, "", "T_POS");
            db.AddRow("DATATYPE", "T_POS", 9, 1, 12);
            // The last value links each variable to its language rows. Only 5 has a "de" row, so
            // only the Speed line ends with a translated text.
            db.AddRow("VARIABLE", "Speed", null, null, "m/s", null, null, null, null, null, null, null, null, null, null, "Line speed ", null, null, 5);
            db.AddRow("VARIABLE", "Flags", null, null, "", null, null, null, null, null, null, null, null, null, null, "Status flags", null, null, 6);
            db.AddRow("COM_DATA_DESCR_LANG", 5, "Bandgeschwindigkeit", "de");
            string dbPath = Path.Combine(projLoc, "db\\proj.mdb");
            // Registers the database under the uppercased path. Initialize below opens the same
            // uppercased string, and the Publish with null afterwards removes the registration
            // again.
            PBObjectDatabase.Publish(dbPath.ToUpper(), db);

            CXPAdvConfig config = new CXPAdvConfig("CFG1", 7, 0);
            config.RfmVars = new CXPAdvRfmVars(config);
            Progress progress = new Progress();
            using (CMBRTCom mbrt = new CMBRTCom())
            {
                // ConnectDb first reads proj_par.mdb through OleDb, whose connection Mono does not
                // implement and whose finalizer then ends the process: open the data source as
                // ConnectDb does for an Access project
                IPBProjectDBInit init = (IPBProjectDBInit)typeof(CMBRTCom).GetField("pInit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mbrt);
                init.Initialize("PDA", dbPath.ToUpper(), "PDA MBRT COM access", "", "Microsoft Access", 1);
                new XPAdvAdbGen().CreateRfmAddressbook(config.RfmVars, destFile, mbrt, new CDBVariablesList(mbrt, "de"), progress, projLoc);
            }
            PBObjectDatabase.Publish(dbPath.ToUpper(), null);

            // The generator reports two phases.
            Assert.Equal(2, progress.Phases.Count);
            string[] rfm = File.ReadAllLines(destFile);
            Assert.Equal("Configuration:\tCFG1", rfm[3]);
            // The expected lines show several rules. Inst1 counts 6 lines, because the array
            // expands to one line per element with addresses stepping by 2 from 14404 to 14410.
            // Speed sits at 14400 and Pos at 14412. Members are sorted by name. Pos has no
            // VARIABLE row, so its unit and description are empty. The trailing space of "Line
            // speed " is trimmed.
            Assert.Equal(new[] {
                "NrBlocks:\t1",
                "",
                "Inst1\t6",
                "\tFlags[0]\tINT\t\tStatus flags\t14404\t",
                "\tFlags[1]\tINT\t\tStatus flags\t14406\t",
                "\tFlags[2]\tINT\t\tStatus flags\t14408\t",
                "\tFlags[3]\tINT\t\tStatus flags\t14410\t",
                "\tPos\tT_POS\t\t\t14412\t",
                "\tSpeed\tREAL\tm/s\tLine speed\t14400\tBandgeschwindigkeit" }, Body(destFile));

            Directory.Delete(projLoc, true);
        }
    }
}
