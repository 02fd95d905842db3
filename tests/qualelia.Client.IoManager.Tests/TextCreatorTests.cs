using System.Linq;
using System.Windows.Forms;
using qualelia.Client.IoManager.TextCreator;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class TextCreatorTests
    {
        // A text creator module gets the text creator page: in preview mode its Preview tab asks for the module's text
        // and shows the server's answer; the mode button switches the tab to the actual values received (and back).
        // The module is applied as a text creator module.
        [Fact]
        public void ThePreviewShowsTheComposedTextOrTheActualValues()
        {
            iocagx config = ApplyOnPage<TextCreatorModule>(PcInterfaceType.Virtual, ModuleType.TextCreator, "TC1", page =>
            {
                var preview = Find<TextCreatorPreview>(page);
                var modeButton = page.Controls.OfType<ToolStrip>().Single().Items[0];
                if (!preview.PreviewMode)
                    modeButton.PerformClick();
                try
                {
                    var provider = new LinkDiagnoseProvider();
                    ((iomih)page).ionl(provider);
                    var request = provider.Requests.Single(r => r.RequestType == DiagnoseRequestType.TextChannelValue);
                    int index = System.Array.IndexOf(provider.Requests, request);
                    var answers = new object[provider.Requests.Length];
                    answers[index] = "Batch 17 ok";
                    ((iomih)page).iomac("tc", provider.RequestId, answers);
                    Assert.Equal("Batch 17 ok", Find<TextBox>(preview).Text);

                    modeButton.PerformClick();
                    Assert.False(preview.PreviewMode);
                    ((iomih)page).iomac("tc", provider.RequestId, new object[] { 1.5, "x" });
                    Assert.Equal("1.5\r\nx\r\n".Replace("\r\n", System.Environment.NewLine), Find<TextBox>(preview).Text);
                }
                finally
                {
                    if (!preview.PreviewMode)
                        modeButton.PerformClick();
                }
            });
            Assert.IsType<TextCreatorConfigData>(config.ioccm.Single(m => m.Name == "TC1"));
        }
    }
}
