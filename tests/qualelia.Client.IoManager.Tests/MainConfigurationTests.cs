/*
 * Writes a one-module signal list to a temporary file and loads it into a fresh iocagx with iocch.
 * It then compiles two expressions with the configuration's own compiler and an empty spectrum
 * profile. One expression names the loaded signal Speed and should diagnose true; the other names
 * Torque, which the file never defines.
 */
using System.IO;
using System.Windows.Forms;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using qualelia;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class MainConfigurationTests
    {
        // The main window compiles the Inspectra profiles against the configuration it opens (iocdh.Compile(ioConfig)):
        // an expression finds the configuration's signals by name, and one naming no signal fails its diagnosis.
        [Fact]
        public void ProfileExpressionsFindTheSignalsOfTheConfiguration()
        {
            string file = Path.GetTempFileName();
            try
            {
                // The tab-separated lines give a module line, then an indented signal line
                // carrying the SignalId's IdString, the name Speed and the type Float.
                File.WriteAllLines(file, new[] { "Module\t1\tDrive\tAnalog\t1", "\t" + new SignalId(1, 0, false).IdString + "\tSpeed\tFloat" });
                iocagx config = new iocagx();
                config.iocch(file, false);

                CExpressionCompilerBase compiler = config.CreateCompiler(false);
                compiler.Profile = new InspectraSpectrumProfile();
                ExpressionInfo known = new ExpressionInfo(null, "2 * [Speed]");
                compiler.CompileExpression(known, false, true);
                Assert.Equal(-1, known.Errorpos);
                Assert.True(known.CompiledExpression.Diagnose(new TreeView().Nodes, null));

                ExpressionInfo unknown = new ExpressionInfo(null, "2 * [Torque]");
                compiler.CompileExpression(unknown, false, true);
                Assert.False(unknown.CompiledExpression.Diagnose(new TreeView().Nodes, null));
            }
            finally
            {
                // This runs in finally, so the temporary file is removed even when an assertion
                // fails.
                File.Delete(file);
            }
        }
    }
}
