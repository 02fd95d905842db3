/*
 * Checks the L2B link page. Handed a link, it names one slave tab per slave the link serves. Given
 * the provider, it reads the card's fixed values from link memory and polls two blocks. It then
 * marks each slave tab by that slave's 16-byte slice of the returned status block.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
using JallaNex.Driver;
using qualelia.IoConfiguration;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class LinkL2BPageTests
    {
        /// <summary>
        /// A minimal link where only the address matters: link 2 of L2B interface 0, which is also
        /// the id of every request.
        /// </summary>
        class Link : ILinkIOMan, ILinkMaster
        {
            public PhysId LinkId => new PhysId(PcInterfaceType.L2B, 0, 2, 0);
        }

        static T Find<T>(Control page, string name) where T : Control => (T)page.Controls.Find(name, true).Single();

        [Fact]
        public void L2BPageNamesTheLinksSlavesAndMarksTheSlavesByTheirStatus()
        {
            Link link = new Link();
            LinkDiagnoseProvider provider = new LinkDiagnoseProvider();
            provider.Memory[150] = BitConverter.GetBytes((short)40).Concat(Encoding.ASCII.GetBytes("MICRO-ID")).ToArray();
            provider.Memory[192] = BitConverter.GetBytes(1536);
            using (JallaNex.FormAddDialog.L2BInterfaceLinkControl page = new JallaNex.FormAddDialog.L2BInterfaceLinkControl())
            {
                page.SynchronizeUI(link, null);
                TabControl slaves = Find<TabControl>(page, "tabControlSlaves");
                // link 2 serves slaves 8 to 11
                Assert.Equal(new[] { "Slave 8", "Slave 9", "Slave 10", "Slave 11" }, slaves.TabPages.Cast<TabPage>().Select(p => p.Title));

                page.Initialize(provider);
                // The short 40 at offset 150 shows as 400 and the ASCII text after it as the micro
                // id, while the 1536 at offset 192 shows as "1 KB".
                Assert.Equal("400", Find<TextBox>(page, "tbMicro").Text);
                Assert.Equal("MICRO-ID", Find<TextBox>(page, "tbMicroId").Text);
                Assert.Equal("1 KB", Find<TextBox>(page, "tbAddress").Text);
                // the slaves page polls the status block and the master data of the selected slave
                Assert.Equal(new[] { 576, 6144 }, provider.Requests.Select(r => r.Offset));
                Assert.All(provider.Requests, r => Assert.Equal((int)link.LinkId, r.Id));

                byte[] status = new byte[64];
                // Byte 7 of slave slice 1 set to 0x20 switches the second tab (slave 9) to image
                // 1, and the other three tabs stay at 0.
                status[1 * 16 + 7] = 0x20;
                page.SetRequests("link", provider.RequestId, new object[] { status, new byte[36] });
                Assert.Equal(new[] { 0, 1, 0, 0 }, slaves.TabPages.Cast<TabPage>().Select(p => p.ImageIndex));
            }
        }
    }
}
