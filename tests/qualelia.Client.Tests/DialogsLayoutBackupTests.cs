using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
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
}
