using System.IO;
using qualelia.IoConfiguration;
using Xunit;

public class XPactSymbolTests
{
    // A variable chosen in the X-Pact symbol form (here an element of an array of structures, read
    // from its address book) goes into the focused signal row of the X-Pact module page: the row
    // takes the variable's full symbol name, its name and comment, and the focus moves on to the
    // next row for the next variable.
    [Fact]
    public void ModulePageTakesTheChosenVariableIntoTheFocusedRow()
    {
        string folder = Path.Combine(Path.GetTempPath(), "xpadv-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllLines(Path.Combine(folder, "CFG1-RES1.adr"), new[] { "Resource:\tCFG1.RES1", "NrBlocks:\t1", "",
            "Main\t9\t0\t1", "\tAxes\t23\t1\t0\tARRAY [1..2] OF STRUCT\t8", "\t\tPos\tREAL\t10\t1\t100\tPosition" });
        CXPAdvConfig config = new CXPAdvConfig("CFG1", 1, 0) { Folder = folder };
        CXPAdvResource resource = new CXPAdvResource(config, "RES1") { FileName = "CFG1-RES1.adr" };
        resource.Load();
        CXPAdvVar pos = ((CXPAdvArrayBlock)resource.Blocks[0].Blocks[0]).CreateBlock(new[] { 2 }).Variables[0];
        Directory.Delete(folder, true);

        iocbls[] signals = { new iocbls(), new iocbls() };
        iocblq module = new iocblq { iojn = ModuleType.XPact, Links = new[] { new iocals { iocag = signals } } };
        using (iomtq page = new iomtq())
        {
            page.iomdd.iomc(typeof(iocbls));
            page.iomdd.iombv(module, true, true, iocahb.All);

            Assert.True(page.CheckSelection(pos, pos.IsDigital, false));
            Assert.Equal("CFG1.RES1.Main.Axes[2].Pos", signals[0].Symbol);
            Assert.Equal("Pos", signals[0].Name);
            Assert.Equal("Position", signals[0].Comment1);
            Assert.Equal(108, pos.Offset);
            Assert.Equal(1, page.iomdd.iomb.FocusedRowHandle);
        }
    }
}
