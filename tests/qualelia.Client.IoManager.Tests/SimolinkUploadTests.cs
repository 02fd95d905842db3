using System.Windows.Forms;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class SimolinkUploadTests
    {
        // The SIMOLINK upload dialog shows the configuration's rows and, on OK, writes the rows and settings as
        // edited back into it (row i of the dialog is the configuration's channel i).
        [Fact]
        public void RowsEditedInTheDialogAreTheConfigurationsOnOk()
        {
            var config = new IoUpload.IOConfiguration { Comments = "line 1" };
            config.UserConfigs[2].Address = 17;
            using (var form = new SimolinkUploadForm(config))
            {
                form.Show();
                Assert.Equal("17", Find<TextBox>(form, "tbAddress2").Text);
                Find<CheckBox>(form, "ckEnable3").Checked = true;
                Find<TextBox>(form, "tbChannel3").Text = "5";
                Find<TextBox>(form, "tbMax3").Text = "-4";
                Find<CheckBox>(form, "ckFlashErase").Checked = true;
                Find<Button>(form, "btOk").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            Assert.True(config.UserConfigs[3].Enabled);
            Assert.Equal(5, config.UserConfigs[3].Channel);
            Assert.Equal(-4, config.UserConfigs[3].Maximum);
            Assert.Equal(17, config.UserConfigs[2].Address);
            Assert.True(config.FlashErase);
            Assert.Equal("line 1", config.Comments);
        }
    }
}
