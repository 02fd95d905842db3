using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    // The X-Pact configuration page (iomtw), opened from the node of the configuration CFG1 under the X-Pact interface,
    // imports the configuration of an X-Pact DAQ server: each tag of its SignalInfo lines that the configuration's
    // address book knows goes into the X-Pact tag at its offset of the link module of its board link, a new link module
    // (iocbkr) where the board link has none yet; a board link the configuration doesn't have is reported. The stand-in
    // server doesn't answer the page's "Read" (it has no X-Pact DAQ server), so the page imports the file's text as it
    // imports the server's answer. After Apply the server's configuration holds the two link modules with their tags.
    public class XPactImportTests
    {
        static readonly string[] Book =
        {
            "; X-Pact configuration CFG1",
            "[RES1]",
            "Press1.Hydraulic.Pressure=REAL,%MD100,Main pressure",
            "[RES2]",
            "Press1.Drive.Flags[3]=BOOL,%MX11.3,Motor running",
            "Press1.Drive.Speed=LREAL,%MD200,Motor speed",
        };

        // board 2 link 1 offset 4 input; board 2 link 2 offset 1 output, bit 3; board 2 link 9 does not exist
        static readonly string[] DaqServerFile =
        {
            "; DAQ server of CFG1",
            "[Signals]",
            "SignalInfo=0,0,2,1,4,0,0,100,Press1.Hydraulic.Pressure",
            "SignalInfo=0,0,2,2,1,1,3,50,Press1.Drive.Flags",
            "SignalInfo=0,0,2,9,0,0,0,100,Press1.Drive.Speed",
            "[Server]",
            "MonPriority=3",
        };

        [Fact]
        public void ImportedTagsGoIntoNewLinkModulesAndAnUnknownLinkIsReported()
        {
            string serverBook = Path.Combine(ServerFiles.Resolve("%serverpath%XPact", true), "CFG1.adr");
            string file = Path.Combine(Path.GetTempPath(), "XPactDaqServer.ini");
            File.WriteAllLines(serverBook, Book);
            File.WriteAllLines(file, DaqServerFile);
            var messages = new List<string>();
            try
            {
                iocagx config = ApplyOnPage<qualelia.iomtw>(
                    cfg => cfg.iocad(new PhysId(PcInterfaceType.XPact, 0)),
                    window =>
                    {
                        qualelia.iomtv.ioma.Reset(); // the books are checked against the server's again
                        // the project loaded from the X-Pact databases (the interface page's Load): configuration CFG1, its board in
                        // slot 2 with links 1 and 2 on the interface positions 0 and 1
                        var itf = (iocbko)window.IoConfig.iocd.Single(i => i.iokf == PcInterfaceType.XPact);
                        var configuration = new CXPactConfiguration { Name = "CFG1" };
                        var board = new CXPactBoard { Name = "Board2", SlotNr = 2, Configuration = configuration };
                        board.Links.Add(new CXPactLink { LinkNr = 1, InterfacePos = 0, Board = board });
                        board.Links.Add(new CXPactLink { LinkNr = 2, InterfacePos = 1, Board = board });
                        configuration.Boards.Add(board);
                        itf.ioca(new CXPactProject { Configurations = { configuration } });
                        window.iomcj(itf, false);
                        return Nodes(Find<Crownwood.DotNetMagic.Controls.TreeControl>(window).Nodes).First(n => n.Text == "CFG1");
                    },
                    page =>
                    {
                        var closer = new Timer { Interval = 200 };
                        closer.Tick += (s, e) =>
                        {
                            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToArray())
                            {
                                messages.Add(string.Join("|", box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                                    .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box))));
                                box.Close();
                            }
                        };
                        closer.Start();
                        try
                        {
                            typeof(qualelia.iomtw).GetMethod("ImportConfiguration", BindingFlags.Instance | BindingFlags.NonPublic)
                                .Invoke(page, new object[] { File.ReadAllText(file) });
                        }
                        finally
                        {
                            closer.Dispose();
                            File.Delete(serverBook);
                            qualelia.iomtv.ioma.iopv(true); // the book, gone from the server, leaves the local folder too
                        }
                        Assert.Equal(2, Find<ComboBox>(page, "cbMonitor").SelectedIndex); // MonPriority 3
                    });

                Assert.Contains(iomf.ioma("XPactUnknownLink", 2, 9), Assert.Single(messages));

                iocalv[] modules = config.ioccm.Where(m => m.iojn == ModuleType.XPactLink).OrderBy(m => m.Links[0].iocj.Position).ToArray();
                Assert.Equal(2, modules.Length);
                Assert.All(modules, m => Assert.IsType<iocbkr>(m));
                Assert.Equal(new[] { 0, 1 }, modules.Select(m => m.Links[0].iocj.Position));
                Assert.All(modules, m => Assert.Equal(PcInterfaceType.XPact, m.Links[0].iocj.InterfaceType));

                iocals link1 = modules[0].Links[0], link2 = modules[1].Links[0];
                var input = Assert.IsType<iocbks>(link1.iocah[4]);
                Assert.Equal("Press1.Hydraulic.Pressure", input.Symbol);
                Assert.Equal("Press1.Hydraulic.Pressure", input.Name);
                var output = Assert.IsType<iocbks>(link2.iocag[1]);
                Assert.Equal("Press1.Drive.Flags[3]", output.Symbol);
                // the other tags are still free
                Assert.Equal(1, link1.iocag.Cast<iocbks>().Concat(link1.iocah.Cast<iocbks>()).Count(t => t.Symbol.Length != 0));
                Assert.Equal(1, link2.iocag.Cast<iocbks>().Concat(link2.iocah.Cast<iocbks>()).Count(t => t.Symbol.Length != 0));
            }
            finally
            {
                File.Delete(file);
                if (File.Exists(serverBook))
                    File.Delete(serverBook);
                qualelia.iomtv.ioma.Reset();
            }
        }
    }
}
