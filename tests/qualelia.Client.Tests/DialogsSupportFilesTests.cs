using System;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

public class DialogsSupportFilesTests
{
    // The support-file zip takes the client's log folder with its subfolder, the log that the logger still
    // holds open for writing included, under names relative to the folder.
    [Fact]
    public void SupportZipTakesLogFolderWithOpenLog()
    {
        string root = Path.Combine(Path.GetTempPath(), "dlg-support-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(root, "old"));
        File.WriteAllText(Path.Combine(root, "old", "cytaRio_1.log"), "yesterday");
        string zipFile = root + ".zip";
        using (var open = new FileStream(Path.Combine(root, "cytaRio.log"), FileMode.Create, FileAccess.Write, FileShare.Read))
        {
            byte[] line = System.Text.Encoding.ASCII.GetBytes("today");
            open.Write(line, 0, line.Length);
            open.Flush();
            using (var zip = new ZipOutputStream(File.Create(zipFile)))
                ZipHelper.AddDirectory(zip, root, "Client/", root);
        }
        using (var zip = new ZipFile(zipFile))
        {
            Assert.Equal(new[] { "Client/cytaRio.log", "Client/old/cytaRio_1.log" },
                zip.Cast<ZipEntry>().Select(e => e.Name.Replace('\\', '/')).OrderBy(n => n).ToArray());
            using (var reader = new StreamReader(zip.GetInputStream(zip.GetEntry(zip.Cast<ZipEntry>().First(e => e.Name.EndsWith("cytaRio.log")).Name))))
                Assert.Equal("today", reader.ReadToEnd());
        }
        File.Delete(zipFile);
        Directory.Delete(root, true);
    }
}
