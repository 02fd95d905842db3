/*
 * Checks that the GCOM link page builds its diagnose rows from the message grouping of the shown
 * link's own setting and fills them from the answers. The page is first handed the link and an
 * explorer whose document holds the interface settings. It then gets the provider, which answers
 * only the link info command. Last, it gets an async result tagged with the provider's current
 * request id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia.Driver;
using qualelia.IoConfiguration;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class LinkGcomPageTests
    {
        static T Find<T>(Control page, string name) where T : Control => (T)page.Controls.Find(name, true).Single();

        [Fact]
        public void GcomPageGroupsTheMessageCountersByTheLinksGroupingAndShowsTheLinkSettings()
        {
            // link 1 of the GCOM interface groups messages 1 and 2, and 5 to 7
            iocaaa settings = new iocaaa(null, new PhysId(PcInterfaceType.Gcom, 0), 0, 0);
            settings.iocb(1, "1,2;5-7");
            Doc doc = new Doc();
            doc.CurrentConfig.IOSlaveInfos.Descriptors = settings;
            CGcomLink link = new CGcomLink { Device = 1 };
            link.Hardware.Id = 4;
            link.Hardware.LinkNr = 1;
            LinkDiagnoseProvider provider = new LinkDiagnoseProvider();
            provider.Answer = (command, args) => command == DiagCommandType.GetInfoGcomLink
                ? new CGcomLinkInfo { Active = true, Name = "gcom", Mode = 1, NetID = 3 } : null;
            using (ExplorerForm explorer = new ExplorerForm { Document = doc })
            using (GcomInterfaceLinkControl page = new GcomInterfaceLinkControl())
            {
                page.OnNodeSelected(link, explorer);
                List<GcomInterfaceLinkControl.GcomDiagRow> rows = (List<GcomInterfaceLinkControl.GcomDiagRow>)
                    Find<DevExpress.XtraGrid.GridControl>(page, "diagGridControl").DataSource;
                // twelve counters, then one row per message number: grouped ones in their group (3, 4), the rest ungrouped
                Assert.Equal(12 + 256, rows.Count);
                // Message 0 is ungrouped (259), 1 and 2 take group type 3, 3 and 4 are ungrouped,
                // 5 to 7 take type 4, and 8 is ungrouped again.
                Assert.Equal(new ushort[] { 259, 3, 3, 259, 259, 4, 4, 4, 259 }, rows.Skip(12).Take(9).Select(r => r.Type));

                page.UpdateGui(provider);
                Assert.Equal("gcom", Find<TextBox>(page, "tbName").Text);
                Assert.Equal("Active", Find<TextBox>(page, "tbMode").Text);
                Assert.Equal("3", Find<TextBox>(page, "tbNetworkId").Text);
                // The requests address the card by the hardware id 4 and the link by its number 1.
                Assert.Equal(new[] { 4, 1 }, provider.Requests.Select(r => r.Id));

                uint[] messages = new uint[256];
                messages[6] = 9;
                CGcomDiag diag = new CGcomDiag { IsActive = true, IsOpen = true, Received = 12, GCOMMessageCounter = messages, GCOMGroupCounter = new uint[] { 0, 9 } };
                page.OnAsyncResult("server", provider.RequestId, new object[] { new byte[16], diag });
                Assert.Equal("1", Find<TextBox>(page, "tbOpen").Text);
                // Received = 12 lands in counter row 4, and message counter 6 lands in row 12 + 6
                // = 18.
                Assert.Equal(12ul, rows[4].Value);
                Assert.Equal(9ul, rows[12 + 6].Value);
            }
        }
    }
}
