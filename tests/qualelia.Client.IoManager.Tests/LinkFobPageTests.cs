/*
 * A FOB link at position 5 is handed to the dummy module page. The test checks the link's channel
 * copy types and the three requests the page sets, all for the link's id. It then feeds a reply
 * with a 5 Mbit and then a 2 Mbit protocol and checks which values the page shows or blanks.
 */
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class LinkFobPageTests
    {
        /// <summary>
        /// The search is recursive, and Single throws unless exactly one control has the name.
        /// </summary>
        static string Text(Control page, string name) => page.Controls.Find(name, true).Single().Text;

        [Fact]
        public void FobLinkPageReadsTheLinksModeAndBlanksChannelsThe2MbitProtocolDoesNotCarry()
        {
            // a link at position 5: its channels are not transferred with the 2 Mbit protocol
            FOBLink link = new FOBLink
            {
                id = new PhysId(PcInterfaceType.FobF, 0, 1, 5),
                channels = Enumerable.Range(0, 8).Select(i => new FOBLinkChannelCopy()).ToArray(),
                digitals = Enumerable.Range(0, 8).Select(i => new DigitalFOBChannel()).ToArray(),
            };
            LinkDiagnoseProvider provider = new LinkDiagnoseProvider();
            // Every command is answered with the real mode. After GetData, the page has set every
            // channel copy to dtFloat.
            provider.Answer = (command, args) => (int)FobLinkModeEnum.fmReal;
            using (jallaNex.DummyModuleControl page = new jallaNex.DummyModuleControl())
            {
                page.ViewSelected(null, new FOBLinkCopy { Links = new[] { link } });
                page.GetData(provider);
                Assert.All(link.channels, c => Assert.Equal(DataType.dtFloat, c.CopyType));
                Assert.Equal(new[] { (int)DiagnoseRequestType.ReadModuleData, (int)DiagnoseRequestType.GetLinkMode_Device, (int)DiagnoseRequestType.GetLinkProtocol },
                    provider.Requests.Select(r => (int)r.RequestType));
                Assert.All(provider.Requests, r => Assert.Equal((int)link.id, r.Id));

                // Sixteen values 0 to 15. tbAn3 shows index 3 and tbDig3 shows index 11, the eight
                // analogs coming before the eight digitals.
                object[] values = Enumerable.Range(0, 16).Select(i => (object)(float)i).ToArray();
                // The reply items follow the request order: module data, link mode, protocol.
                page.CommandReply("link", provider.RequestId, new object[] { values, (int)FobLinkModeEnum.fmReal, (int)FobLinkProtocolEnum.m5Mbit });
                Assert.Equal("3", Text(page, "tbAn3"));
                Assert.Equal("11", Text(page, "tbDig3"));
                Assert.Equal("real", Text(page, "tbMode"));
                Assert.Equal("5 Mbit", Text(page, "tbProtocol"));

                // The same values with the 2 Mbit protocol blank channel 3 to "-".
                page.CommandReply("link", provider.RequestId, new object[] { values, (int)FobLinkModeEnum.fmReal, (int)FobLinkProtocolEnum.m2Mbit });
                Assert.Equal("-", Text(page, "tbAn3"));
                Assert.Equal("-", Text(page, "tbDig3"));
                Assert.Equal("2 Mbit", Text(page, "tbProtocol"));
            }
        }
    }
}
