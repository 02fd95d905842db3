/*
 * Exercises S7AddressbookGenerator on files made by S7ProjectFiles. It lists the programs of a
 * STEP 7 project and a TIA export, writes tab-separated addressbooks from both, and checks that a
 * missing project throws. It also builds an addressbook from a PLC whose address is set in the
 * current user's registry. Each test works in its own temporary folder, and Dispose undoes the
 * shared effects afterwards.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace qualelia.S7Adb.Tests
{
    public class S7AdbTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own GUID-named
        /// folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "s7adbtest_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The TIA project cache is static, so it is cleared between tests.
            S7AddressbookGenerator.ClearTiaProjectCache();
            // Passing false keeps the delete quiet when the key was never created, which is the
            // case in every test except the PLC one.
            Registry.CurrentUser.DeleteSubKeyTree("Software\\AGLink\\Device7", false);
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        [Fact]
        public void ListsProgramsOfStep7AndTiaProjects()
        {
            S7Program[] step7 = S7AddressbookGenerator.GetPrograms(S7ProjectFiles.MakeStep7Project(Path.Combine(dir, "P1")));
            Assert.Single(step7);
            Assert.Equal("P1\\Station1\\CPU315\\S7 Program", step7[0].FullName);
            Assert.Equal(3, step7[0].Id);
            Assert.Equal("CPU315", step7[0].Cpu);

            S7Program[] tia = S7AddressbookGenerator.GetPrograms(S7ProjectFiles.MakeTiaExport(dir));
            Assert.Equal(new[] { "PLC_1", "PLC_2" }, Array.ConvertAll(tia, p => p.Cpu));
            Assert.True(tia[0].IsTia);
        }

        [Fact]
        public void CreatesAndSavesAddressbooks()
        {
            string s7p = S7ProjectFiles.MakeStep7Project(Path.Combine(dir, "P1"));
            Reporter reporter = new Reporter();
            S7AddressbookGenerator gen = new S7AddressbookGenerator(reporter, Path.Combine(dir, "s7adb.log"), Path.Combine(dir, "work"), null);
            string dest = Path.Combine(dir, "out", "CPU315.adr");
            // The program path, the CPU name and id 3 are the values the listing test reads from
            // the same project.
            Assert.True(gen.CreateAddressbook(s7p, "P1\\Station1\\CPU315\\S7 Program", "CPU315", 3, S7ProjectFiles.MakeHwConfig(dir), dest));

            string adr = File.ReadAllText(dest);
            Assert.Contains("\tStart\tI 0.0\tBOOL\tI\tstart button", adr);
            Assert.Contains("\tCount\tDB10.DBW 2\tINT\tI\t", adr);
            Assert.Contains("\tLevel\tDB10.DBD 4\tREAL", adr);
            Assert.Contains("(4) DI16xDC24V\t16\t0", adr);
            Assert.Contains("\t\t\tI 1.7\tI 1.7\tBOOL", adr);
            // The reporter keeps only the last progress value, so 100 shows that the run reached
            // its end.
            Assert.Equal(100, reporter.Progress);

            string tia = S7ProjectFiles.MakeTiaExport(dir);
            string tiaDest = Path.Combine(dir, "out", "PLC_1.adr");
            // The TIA export takes no program id and no hardware configuration, so -1 and an empty
            // path are passed.
            Assert.True(new S7AddressbookGenerator(reporter).CreateAddressbook(tia, "PLC_1", "PLC_1", -1, "", tiaDest));
            string tiaAdr = File.ReadAllText(tiaDest);
            Assert.Contains("\tStart\tI0.0\tBOOL\tI\tstart\t1033", tiaAdr);
            Assert.Contains("\tCount\tDB1.DBW 2\tINT", tiaAdr);
            // Level sits in an optimized block without offsets, so the test expects it to be
            // addressed by symbol instead of by DB address.
            Assert.Contains("\tLevel\t\"Opt\".Level\tREAL", tiaAdr);
            gen.Close();
        }

        [Fact]
        public void MissingProjectIsReported()
        {
            Assert.Throws<FileNotFoundException>(() => S7AddressbookGenerator.GetPrograms(Path.Combine(dir, "none.s7p")));
        }

        [Fact]
        public void CreatesAddressbookFromPlc()
        {
            // The address is stored under the Device7 key that Dispose deletes, and the device
            // number passed to ConnectToPLC is the same 7.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\AGLink\\Device7"))
                key.SetValue("Address", "127.0.0.1");
            S7AddressbookGenerator gen = new S7AddressbookGenerator(new Reporter());
            int conn;
            string mlfb;
            gen.ConnectToPLC(dir, 7, out conn, out mlfb);
            Assert.Equal("CPU 315-2 PN/DP 2EH14", mlfb);
            string created = "";
            bool cancel = false;
            // created and cancel come back by reference. created holds the path of the written
            // file, named after the IP address, and cancel tells whether the run was cancelled.
            gen.CreateAddressbookFromPLC(conn, "127.0.0.1", null, dir, ref created, ref cancel);
            gen.DisconnectFromPlc(7, conn);

            Assert.False(cancel);
            Assert.Equal(Path.Combine(dir, "127.0.0.1.adr"), created);
            string adr = File.ReadAllText(created);
            Assert.Contains("DB1\t64\t0", adr);
            Assert.Contains("DB2\t16\t0", adr);
            Assert.Contains("\tDB2.DBB15\tDB2.DBB 15\tBYTE", adr);
        }
    }
}
