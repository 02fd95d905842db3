using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Utility;
using Xunit;

public class FirmwareFilesTests
{
    // The firmware dialog of a FobD board lists the .qualelia files of its folder whose header names the board's
    // vendor id, device id and FPGA type, with the target's name and the user and gold versions; unticking
    // "Hide incompatible" lists the others too, a file of an unknown target under its raw ids.
    [Fact]
    public void FobDBoardListsItsFirmwareFiles()
    {
        string dir = Path.Combine(Path.GetTempPath(), "c2fw" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            File.WriteAllText(Path.Combine(dir, "a.qualelia"), "[TARGET]\r\nVendorId=0x167F\r\nDeviceId=0xF0B4\r\nFpgaType=1\r\n[INFO]\r\nUserVersion=2.10\r\nGoldVersion=1.00\r\n\r\nPK");
            File.WriteAllText(Path.Combine(dir, "b.qualelia"), "[TARGET]\r\nVendorId=0x167F\r\nDeviceId=0xF0BF\r\nFpgaType=2\r\n[INFO]\r\nUserVersion=3.00\r\n");
            Profiler.WriteProfileString("Firmware", "FobD_FwDir", dir);
            Profiler.WriteProfileBool("Firmware", "HideIncompatible", true);
            var board = new iocwr(null, new PhysId(PcInterfaceType.FobD, 0), 0, 0);
            using (var form = new FirmwareForm(board, "0x167F", "0xF0B4", "1"))
            {
                var grid = (DataGridView)form.Controls.Find("grid", true).Single();
                Assert.Equal(new[] { "a.qualelia", "qualeliaFOB-4i-D (L)", "2.10\r\n1.00 (GOLD)" }, Row(grid, 0));
                Assert.Equal(1, grid.Rows.Count);

                ((CheckBox)form.Controls.Find("ckHideIncompatible", true).Single()).Checked = false;
                Assert.Equal(new[] { "b.qualelia", "0x167F\r\n0xF0BF (2)", "3.00" }, Row(grid, 1));
            }
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    static string[] Row(DataGridView grid, int index) => grid.Rows[index].Cells.Cast<DataGridViewCell>().Select(c => c.Value as string).ToArray();
}
