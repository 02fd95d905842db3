/*
 * Round-trips I/O configuration files and checks the result through the loaded objects. One test
 * formats an XML file, loads it with iocagx.iocbu, checks modules, links, settings and groups,
 * then exports it with iocbo and reloads the copy. The other builds a configuration in memory,
 * saves it and reads it back.
 */
using System.IO;
using qualelia.IoConfiguration;
using Xunit;

public class IoConfigurationFileTests
{
    // A configuration file as the I/O manager opens it (iocagx.iocbu) and exports it (iocbo):
    // one interface with an input point, a module whose input link is assigned to it, a signal
    // group and settings.
    private const string File1 =
        "<IoConfiguration Version=\"1\" Name=\"Line 1\">" +
        "<Settings iocao=\"1\" ioccr=\"20000\"><Value Name=\"S7ResponseTimeout\" Int=\"3000\" />" +
        "<HPCi TimeSync=\"1\" ToLocal=\"0\" Addressbook=\"C:\\ab\" User=\"u\" Password=\"\" /></Settings>" +
        "<Interface PhysId=\"{0}\" Inputs=\"2\" Outputs=\"1\" InUse=\"1\" Visible=\"1\" />" +
        "<Module Nr=\"3\" Type=\"2\" Name=\"Press\" Device=\"0\" Enabled=\"1\" Locked=\"0\" Timebase=\"1000\" Image=\"0\">" +
        "<Link Nr=\"0\" Dir=\"1\" Type=\"2\" PhysId=\"{1}\">" +
        "<Signal Nr=\"0\" Digital=\"0\" Active=\"1\" Name=\"Force\" Comment1=\"kN\" />" +
        "<Signal Nr=\"1\" Digital=\"1\" Active=\"0\" Name=\"Closed\" /></Link></Module>" +
        "<Group Name=\"Main\" Image=\"2\"><Member Id=\"[3:0]\" /></Group></IoConfiguration>";

    [Fact]
    public void FileIsLoadedAndWrittenBack()
    {
        // The third argument 1 marks a point of the same interface. The test below expects the
        // link assigned to it to be the very object at index 1 of that interface's iocc.
        PhysId itf = new PhysId(PcInterfaceType.HPCi, 0), point = new PhysId(PcInterfaceType.HPCi, 0, 1);
        // A GUID-named folder keeps runs apart, and the finally block removes it with all its
        // files.
        string dir = Path.Combine(Path.GetTempPath(), "iocfgtest" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            string path = Path.Combine(dir, "a.io"), copy = Path.Combine(dir, "b.io");
            // string.Format fills the {0} and {1} attributes with the PhysId values. The XML holds
            // no other braces, so Format accepts it.
            File.WriteAllText(path, string.Format(File1, itf.Value, point.Value));

            iocagx cfg = iocagx.iocbu(path);
            iocalv module = cfg.ioca(3);
            Assert.Equal("Press", module.Name);
            // The link's two signals are split between iocag and iocah. The checks after the
            // reload find the Digital=0 signal in iocag and the Digital=1 signal in iocah.
            Assert.Equal(2, module.Links[0].iocag.Length + module.Links[0].iocah.Length);
            Assert.Same(cfg.iocf(itf).iocc[1], module.Links[0].ioch);
            Assert.True(module.Links[0].iocf);
            Assert.Equal(3000, cfg.iocbl("S7ResponseTimeout").ioce);
            Assert.True(cfg.iocao);
            Assert.Equal("C:\\ab", cfg.iocat.AddressbookPath);
            // The group's only member, [3:0], resolves to the Force signal.
            Assert.Single(cfg.iocc[0].iocv);
            Assert.Equal("Force", cfg.iocc[0].iocv[0].Name);

            cfg.iocbo(copy, true);
            iocagx again = iocagx.iocbu(copy);
            // Saving and reloading must leave the XML that iocbp(true) builds unchanged.
            Assert.Equal(cfg.iocbp(true).OuterXml, again.iocbp(true).OuterXml);
            Assert.Equal("kN", again.ioca(3).Links[0].iocag[0].Comment1);
            Assert.False(again.ioca(3).Links[0].iocah[0].Active);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    // Interfaces added through the add-interface menu are read back from the file as the same kinds, with the
    // settings of their kind.
    [Fact]
    public void AddedInterfacesAreReadBackAsTheirKinds()
    {
        iocagx cfg = new iocagx();
        cfg.iocad(new PhysId(PcInterfaceType.HD, 0));
        cfg.iocad(new PhysId(PcInterfaceType.DA, 0));
        ((MqttInterfaceConfig)cfg.iocad(new PhysId(PcInterfaceType.Mqtt, 0))).AllowInaccessible = true;
        // GetTempFileName creates an empty file, which iocbo then overwrites.
        string path = Path.GetTempFileName();
        try
        {
            cfg.iocbo(path, true);
            iocagx again = iocagx.iocbu(path);
            // The interfaces come back in the order they were added, and each one has its exact
            // type.
            Assert.IsType<iocwr>(again.iocd[0]);
            Assert.IsType<iocib>(again.iocd[1]);
            Assert.True(Assert.IsType<MqttInterfaceConfig>(again.iocd[2]).AllowInaccessible);
        }
        finally
        {
            File.Delete(path);
        }
    }
}
