using System.Windows.Forms;
using qualelia.Server.Archiver;
using Xunit;

public class s3b_FileBufferSettingsTests
{
    // The buffer settings page shows a stored memory buffer size beyond its range at its maximum, and Apply writes the
    // page's values back: the file buffer (also kept persistent), its size, hours and folder, the SQL queue size.
    [Fact]
    public void ApplyWritesTheEditedBufferSettings()
    {
        var settings = new iocbml { MaxBufferSizeInMB = 1e9, FileBufferPath = "D:\\Buffer", iocc = 100, ioca = true };
        using (var form = new Form())
        {
            var page = new FileBufferConfigControl();
            form.Controls.Add(page);
            form.Show();
            page.SetData(settings, false);
            var memory = Find<NumericUpDown>(page, "spMaxMemBufferSize");
            Assert.Equal(memory.Maximum, memory.Value);
            Find<CheckBox>(page, "ckUseFileBuffer").Checked = true;
            Find<NumericUpDown>(page, "spFileBufferHours").Value = 12;
            Find<NumericUpDown>(page, "spMaxQSize").Value = 250;
            Find<TextBox>(page, "tbDir").Text = "E:\\Buffer";
            page.ApplyChanges();
        }
        Assert.True(settings.UseFileBuffer && settings.PersistentFileBuffer);
        Assert.Equal(12, settings.MaxFileBufferHours);
        Assert.Equal("E:\\Buffer", settings.FileBufferPath);
        Assert.Equal(250, settings.iocc);
        Assert.False(settings.ioca);
    }

    static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true)[0];
}
