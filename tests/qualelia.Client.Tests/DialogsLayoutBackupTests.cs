using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Threading;
using System.Windows.Forms;
using qualelia.Client.View;
using Xunit;

public class DialogsLayoutBackupTests
{
    // A layout saves with two picture files its views name: the backups go into the layout file and come
    // back from it when a picture file is gone; an end without a begin (a caller's slip) hands back nothing.
    [Fact]
    public void LayoutKeepsBackupsOfItsFiles()
    {
        string dir = Path.Combine(Path.GetTempPath(), "dlg-backup-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string a = Path.Combine(dir, "a.png"), b = Path.Combine(dir, "b.png");
        File.WriteAllText(a, "first");
        File.WriteAllText(b, "second");
        var saving = new LayoutFileBackupSaving();
        Assert.Empty(saving.EndSaveLayout());
        var storage = new LayoutFileBackupStorage(saving);
        Guid layout = Guid.NewGuid();
        storage.BeginSave();
        saving.BackupFile(a);
        saving.BackupFile(b);
        saving.BackupFile("");
        storage.EndSave(layout);

        var text = new StringWriter();
        using (var writer = new XmlTextWriter(text))
        {
            writer.WriteStartElement("Backups");
            storage.Write(writer, new HashSet<Guid> { layout });
            writer.WriteEndElement();
        }
        File.Delete(a);
        var read = new LayoutFileBackupStorage(new LayoutFileBackupSaving());
        using (var reader = new XmlTextReader(new StringReader(text.ToString())))
        {
            reader.MoveToContent();
            read.Read(reader);
        }
        using (var stream = read.Load(a))
            Assert.Equal("first", new StreamReader(stream, Encoding.UTF8).ReadToEnd());
        File.WriteAllText(b, "changed");
        using (var stream = read.Load(b))
            Assert.Equal("changed", new StreamReader(stream).ReadToEnd());
        using (var stream = read.LoadFromBackup(b))
            Assert.Equal("second", new StreamReader(stream).ReadToEnd());
        Directory.Delete(dir, true);
    }

    // A view's pictures (the client's layout backup service): a picture file on disk is read from the file;
    // one that is gone comes from the copy its layout carried; loading in the background hands the copy first
    // and then the file.
    [Fact]
    public void ViewPicturesComeFromTheFileOrElseFromTheLayout()
    {
        string dir = Path.Combine(Path.GetTempPath(), "dlg-pictures-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string a = Path.Combine(dir, "a.png"), b = Path.Combine(dir, "b.png");
        File.WriteAllText(a, "disk");
        SynchronizationContext context = SynchronizationContext.Current;
        try
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            ILayoutFileBackupStorage pictures = new ClientLayoutBackupStorage(null);
            pictures.AddBackup(a, Encoding.UTF8.GetBytes("layout a"));
            pictures.AddBackup(b, Encoding.UTF8.GetBytes("layout b"));
            using (var stream = pictures.Load(a))
                Assert.Equal("disk", new StreamReader(stream).ReadToEnd());
            using (var stream = pictures.Load(b))
                Assert.Equal("layout b", new StreamReader(stream).ReadToEnd());
            Assert.Null(pictures.Load(Path.Combine(dir, "c.png")));

            var loaded = new List<string>();
            var task = pictures.LoadAsync(a, (stream, fromFile) => loaded.Add(new StreamReader(stream).ReadToEnd() + (fromFile ? " (file)" : "")));
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!task.IsCompleted && watch.ElapsedMilliseconds < 10000)
                Application.DoEvents();
            Assert.Equal(new[] { "layout a", "disk (file)" }, loaded.ToArray());
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(context);
            Directory.Delete(dir, true);
        }
    }
}
