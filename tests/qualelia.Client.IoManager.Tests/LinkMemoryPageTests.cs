/*
 * Checks the PCMCIA page. It reads the card identity once from the card whose id the document
 * gives, then registers three polled requests. It shows an answer only when the set id passed with
 * it matches the one the provider returned for the latest request set.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class LinkMemoryPageTests
    {
        class CardDoc : IDoc
        {
            public int Id => 7;
        }

        static string Text(Control page, string name) => page.Controls.Find(name, true).Single().Text;

        [Fact]
        public void PcmciaPageShowsTheCardIdentityAndOnlyTheLatestStatusBlock()
        {
            LinkDiagnoseProvider provider = new LinkDiagnoseProvider();
            // The 26-byte block at 0x2100 splits into 10 bytes of component, 6 bytes of hardware
            // and 10 bytes of firmware.
            provider.Memory[0x2100] = Encoding.ASCII.GetBytes("COMPONENT1HW-001FIRMWARE01");
            using (PcmciaInterfaceControl page = new PcmciaInterfaceControl())
            {
                page.SetDescriptionParameters(new CardDoc(), null);
                page.UpdateDiagnose(provider);
                Assert.Equal("COMPONENT1", Text(page, "tbComp"));
                Assert.Equal("HW-001", Text(page, "tbHW"));
                Assert.Equal("FIRMWARE01", Text(page, "tbFW"));
                // the status block, the configuration byte and the hex table's range, all of card 7
                Assert.Equal(new[] { 2048, 8320, 0 }, provider.Requests.Select(r => r.Offset));
                Assert.Equal(new[] { 22, 2 }, provider.Requests.Take(2).Select(r => r.Size));
                Assert.All(provider.Requests, r => Assert.Equal(7, r.Id));

                byte[] status = new byte[22];
                BitConverter.GetBytes((ushort)513).CopyTo(status, 0);
                status[16] = 3;
                status[18] = 5;
                status[19] = 2;
                // The ushort 513 at offset 0 fills tbE5, byte 16 the chain count, and bytes 19 and
                // 18 the version "02.05". The configuration byte 0x84 gives real mode, 2 Mbit and
                // test pattern 0.
                page.UpdateControl("server", provider.RequestId, new object[] { status, new byte[] { 0x84 }, null });
                Assert.Equal("513", Text(page, "tbE5"));
                Assert.Equal("3", Text(page, "tbChainCount"));
                Assert.Equal("02.05", Text(page, "tbVer2"));
                Assert.Equal("real", Text(page, "tbMode"));
                Assert.Equal("2 Mbit", Text(page, "tbBaud"));
                Assert.Equal("0", Text(page, "tbTestPat"));

                // an answer to an older request set is dropped
                page.UpdateControl("server", provider.RequestId - 1, new object[] { new byte[22], new byte[] { 0 }, null });
                Assert.Equal("513", Text(page, "tbE5"));
                Assert.Equal("real", Text(page, "tbMode"));
            }
        }
    }
}
