using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class Iec61850AddLogicalNodeTests
    {
        // The IEC 61850 server page's "add LN" on a logical device opens the add-logical-node dialog: it lists the
        // classes the device may still take (LLN0 once), hands back the one picked, and closes (freeing its icon).
        [Fact]
        public void AddLogicalNodeDialogOffersLln0UntilTheDeviceHasIt()
        {
            var device = new iockh { Name = "LD0" };
            using (var dialog = new Iec61850ServerAddLNForm(new Bitmap(16, 16)))
            {
                dialog.LNTypes = device.ioca();
                ListBox list = dialog.Controls.OfType<ListBox>().Single();
                Assert.Equal(new object[] { "LLN0 (Logical node zero)" }, list.Items.Cast<object>());
                list.SelectedIndex = 0;
                device.ioca(dialog.SelectedLNType, true);
            }
            Assert.Empty(device.ioca());
        }
    }
}
