/*
 * Writes files into zip archives with SharpZipLib, either streaming them into a ZipOutputStream or
 * adding them to a ZipFile. It walks directory trees recursively, naming each entry by its path
 * relative to a root.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

internal class ZipHelper {
    // Compresses the supplied data.
    public static void AddEntry(Stream source, ZipOutputStream zip, string entryName) {
        ZipEntry entry = new ZipEntry(entryName);
        zip.PutNextEntry(entry);
        // Copies in 64 KB chunks until Read returns 0, then closes the entry.
        byte[] buffer = new byte[64 * 1024];
        int count;
        while ((count = source.Read(buffer, 0, buffer.Length)) > 0) {
            zip.Write(buffer, 0, count);
        }
        zip.CloseEntry();
    }
    public static void AddFile(ZipOutputStream zip, string fileName, string entryName) {
        // FileShare.ReadWrite lets files still open for writing elsewhere be read.
        var stream = File.Open(fileName, FileMode.Open, FileAccess.Read,
            FileShare.ReadWrite);
        AddEntry(stream, zip, entryName);
        stream.Close();
    }
    public static void AddDirectory(ZipOutputStream zip, string rootPath, string entryPrefix, string directory) {
        int rootLength = rootPath.Length;
        // rootLength also drops the separator after the root: root D:\in (5 chars) gives 6, so
        // D:\in\x\y.txt becomes entry prefix + x\y.txt.
        if (!rootPath.EndsWith(@"\")) {
            rootLength++;
        }
        foreach (string file in Directory.GetFiles(directory)) {
            AddFile(zip, file, entryPrefix + file.Remove(0, rootLength));
        }
        foreach (string subDirectory in Directory.GetDirectories(directory)) {
            AddDirectory(zip, rootPath, entryPrefix, subDirectory);
        }
    }
    public static void AddDirectory(ZipFile zip, string rootPath, string entryPrefix, string directory) {
        int rootLength = rootPath.Length;
        if (!rootPath.EndsWith(@"\")) {
            rootLength++;
        }
        foreach (string file in Directory.GetFiles(directory)) {
            // Each file is committed as its own update.
            zip.BeginUpdate();
            zip.Add(file, entryPrefix + file.Remove(0, rootLength));
            zip.CommitUpdate();
        }
        foreach (string subDirectory in Directory.GetDirectories(directory)) {
            AddDirectory(zip, rootPath, entryPrefix, subDirectory);
        }
    }
}
