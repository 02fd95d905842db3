using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Client.Data;
using Xunit;

public class DialogsOutOfMemoryTests
{
    // Out of memory: the dialog offers the buffer sizes the archives are made with; without a client
    // instance the used buffers are unknown ("?"). Changing the settings keeps the new sizes for the
    // next archives and closes the dialog with OK.
    [Fact]
    public void NewBufferSizesAreKept()
    {
        int buffer = ArchiveManager.ArchiveBuffer, textBuffer = ArchiveManager.ArchiveTextBuffer;
        try
        {
            using (var form = new OutOfMemoryForm(null, new OutOfMemoryException()))
            {
                Assert.Equal("?", form.Controls.Find("lbUsedBuffers", true).Single().Text);
                ((NumericUpDown)form.Controls.Find("spChannelBufferSize", true).Single()).Value = 250000;
                ((NumericUpDown)form.Controls.Find("spTextChannelBufferSize", true).Single()).Value = 500;
                typeof(OutOfMemoryForm).GetMethod("btBuffers_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            Assert.Equal(250000, ArchiveManager.ArchiveBuffer);
            Assert.Equal(500, ArchiveManager.ArchiveTextBuffer);
        }
        finally
        {
            ArchiveManager.ArchiveBuffer = buffer;
            ArchiveManager.ArchiveTextBuffer = textBuffer;
            ArchiveManager.WriteRegistry();
        }
    }
}
