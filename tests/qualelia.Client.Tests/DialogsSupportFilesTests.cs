using System;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using qualelia.Client;
using qualelia.Utility;
using Xunit;

public class DialogsSupportFilesTests
{
    // The support-file zip (Help > Support files) takes the client's configuration file and its log folder
    // (under the client's root, which /config: sets) with its subfolder, the log that the logger still holds
    // open for writing included, under names relative to the root.
    [Fact]
    public void SupportZipTakesConfigurationAndLogFolder()
    {
        string root = ClientPath.GetAbsolutePath("");
        string dir = Path.Combine(Path.GetTempPath(), "dlg-support-" + Guid.NewGuid().ToString("N"));
        string zipFile = dir + ".zip";
        try
        {
            ClientConfiguration.SetConfigurationFileName(new[] { "/config:" + Path.Combine(dir, "client.cfg") });
            File.WriteAllText(ClientConfiguration.CfgFileName, "<cfg/>");
            Directory.CreateDirectory(Path.Combine(dir, "log", "old"));
            File.WriteAllText(Path.Combine(dir, "log", "old", "cytaRio_1.log"), "yesterday");
            using (var open = new FileStream(Path.Combine(dir, "log", "cytaRio.log"), FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                byte[] line = System.Text.Encoding.ASCII.GetBytes("today");
                open.Write(line, 0, line.Length);
                open.Flush();
                using (var zip = new ZipOutputStream(File.Create(zipFile)))
                using (var form = new ZipLoadingForm(zip, Path.GetTempPath(), null, null))
                    Assert.Equal(System.Windows.Forms.DialogResult.OK, form.ShowDialog());
            }
            using (var zip = new ZipFile(zipFile))
            {
                Assert.Equal(new[] { "Client/client.cfg", "Client/log/cytaRio.log", "Client/log/old/cytaRio_1.log" },
                    zip.Cast<ZipEntry>().Select(e => e.Name.Replace('\\', '/')).OrderBy(n => n).ToArray());
                using (var reader = new StreamReader(zip.GetInputStream(zip.Cast<ZipEntry>().First(e => e.Name.EndsWith("cytaRio.log")))))
                    Assert.Equal("today", reader.ReadToEnd());
            }
        }
        finally
        {
            ClientPath.SetRootPath(root);
            ClientConfiguration.SetConfigurationFileName(new string[0]);
            File.Delete(zipFile);
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }
    }
}
