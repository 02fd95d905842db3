using Xunit;

public class FirmwareInfoTests
{
    // The firmware information of a board as the I/O manager shows it: the firmware version word
    // (major*100000 + minor*1000 + patch, then the release-candidate byte) and the hardware version.
    [Fact]
    public unsafe void VersionStringsOfAFirmwareBlock()
    {
        FirmwareInfo info = new FirmwareInfo();
        info.FirmwareVersion = 102003u * 256 + 2;
        info.HardwareVersion = 0x0102ABCD;
        Assert.Equal("v01.02.003-RC2", FirmwareInfo.GetFirmwareVersionString(&info));
        Assert.Equal("v01.02.ABCD", FirmwareInfo.GetHardwareVersionString(&info));

        info.FirmwareVersion = 210015u * 256;
        Assert.Equal("v02.10.015", FirmwareInfo.GetFirmwareVersionString(&info));
    }
}
