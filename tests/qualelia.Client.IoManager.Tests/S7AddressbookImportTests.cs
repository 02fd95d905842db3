using System.IO;
using System.Linq;
using System.Reflection;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using qualelia.Server.Host;
using qualelia.Utility;
using Xunit;

public class S7AddressbookImportTests
{
    // The S7 address book client makes the book of a TIA CPU again with the real generator
    // (S7AddressbookGenerator.exe /updateAdb), puts it on the server (the stand-in's S7 folder), fetches the
    // server's books into its cache and reads them: the CPU's tag table and its data block with their
    // symbols; the block member without an offset is left out.
    [Fact]
    public void UpdatedBookOfATiaCpuIsReadBackFromTheServer()
    {
        string root = Path.Combine(Path.GetTempPath(), "s7adb-" + System.Guid.NewGuid().ToString("N"));
        string serverBooks = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "S7");
        string oldRoot = ClientPath.GetAbsolutePath("");
        Directory.CreateDirectory(root);
        // the generator's own data folder, which it makes beside the client's working folder
        Directory.CreateDirectory(Path.Combine(root, "S7Adb"));
        string project = Path.Combine(root, "plant.xml");
        File.WriteAllText(project, "<Project><Device Name=\"PLC_Press\"><TagTable Name=\"Tags\">" +
            "<Tag Name=\"Start\" DataType=\"Bool\" Address=\"%I0.0\"/><Tag Name=\"Speed\" DataType=\"Int\" Address=\"%IW2\"/></TagTable>" +
            "<Block Name=\"PressData\" Number=\"5\" Type=\"GlobalDB\"><Interface><Member Name=\"Pressure\" DataType=\"Real\" Offset=\"0.0\"/>" +
            "<Member Name=\"Temperature\" DataType=\"Real\"/></Interface></Block></Device></Project>");
        try
        {
            ClientPath.SetRootPath(root);
            typeof(S7AdbClientBase).GetField("ms_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var state = new ServerState();
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                var cpu = new iocayw { Name = "PLC_Press", IsTia = true, ProjectFile = project, TiaProgramName = "PLC_Press" };

                Assert.True(S7AdbClientBase.S7Instance.UpdateAddressbook22(cpu));

                Assert.True(File.Exists(Path.Combine(serverBooks, "PLC_Press.adr")));
                // the address book page reads the books again after a change (iomadq.UpdateList)
                Assert.True(S7AdbClientBase.S7Instance.Refresh(false));
                iocayw read = S7AdbClientBase.S7Instance.GetCpu("PLC_Press");
                Assert.True(read.IsTia);
                Assert.Equal(project, read.ProjectFile);
                Assert.Equal(new[] { "Start", "Speed" }, read.iocda[0].iocdu[0].iocdw.Select(s => s.Name));
                iocayz pressure = S7AdbClientBase.S7Instance.FindSymbol("(DB5) PressData.Pressure", read);
                Assert.Equal("DB5.DBD 0", pressure.iokz);
                Assert.Equal("REAL", pressure.iolb);
                Assert.Single(read.iocda[1].iocdu[0].iocdw);
                window.Close();
            }
        }
        finally
        {
            ClientPath.SetRootPath(oldRoot);
            typeof(S7AdbClientBase).GetField("ms_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            if (Directory.Exists(serverBooks))
                Directory.Delete(serverBooks, true);
            Directory.Delete(root, true);
        }
    }
}
