global using iomur = jallaNex.SimadynFileHolder;
global using iomus = jallaNex.TdcFileHolder;
global using DialogSimadyn = iomb;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using qualelia;

namespace jallaNex
{
    /// <summary>
    /// Local copies (folder m_clientpath) of the files of a server folder, read as address books
    /// (iocbca): LoadFromServer (ioiv) brings the copies up to date with the server once, or again
    /// when forced, and reads them; ioma() makes the next use do that again. The copies found at
    /// start are kept as a backup (SetBackup) that RestoreBackup puts back when a download fails.
    /// </summary>
    public abstract class FileHolder : iocbca
    {
        protected string m_clientpath = "";

        /// <summary>The symbols the SD symbol loader (SDSymbolLoader) resolves in the address books, by full name.</summary>
        public Dictionary<string, LoaderSymbolObject> m_loadersymbols = new Dictionary<string, LoaderSymbolObject>();
        private bool loaded;

        /// <summary>Brings the local copies up to date with the server (LoadFromServer does the checks); false when nothing needed doing.</summary>
        protected abstract bool LoadFromConfig();

        public override bool ioiv(bool force) => LoadFromServer(force);

        /// <summary>Updates and reads the local copies once, or again when <paramref name="force"/> is set; true when they were read.</summary>
        public virtual bool LoadFromServer(bool force)
        {
            if (loaded && !force)
                return false;
            loaded = true;
            if (!string.IsNullOrEmpty(m_clientpath))
                Directory.CreateDirectory(m_clientpath);
            LoadFromConfig();
            LocalFolder = m_clientpath;
            return base.ioiv(true);
        }

        /// <summary>The next use updates the copies from the server again.</summary>
        public void ioma()
        {
            loaded = false;
        }

        /// <summary>The address book of <paramref name="name"/>; <paramref name="reload"/> updates the copies first.</summary>
        public iocbcb ioca(string name, bool reload)
        {
            LoadFromServer(reload);
            return ioca(name);
        }

        public virtual void Log(bool error, string text)
        {
            System.Diagnostics.Trace.WriteLine(text);
        }

        private string BackupPath => m_clientpath.TrimEnd('\\', '/') + ".bak";

        /// <summary>Keeps the files of the local folder as they are now as the backup.</summary>
        protected void SetBackup()
        {
            try
            {
                if (Directory.Exists(BackupPath))
                    Directory.Delete(BackupPath, true);
                if (!Directory.Exists(m_clientpath))
                    return;
                Directory.CreateDirectory(BackupPath);
                foreach (string file in Directory.GetFiles(m_clientpath))
                    File.Copy(file, Path.Combine(BackupPath, Path.GetFileName(file)), true);
            }
            catch (Exception e)
            {
                Log(false, e.Message);
            }
        }

        /// <summary>Puts the backup back in place of the files of the local folder.</summary>
        protected void RestoreBackup()
        {
            try
            {
                if (!Directory.Exists(BackupPath))
                    return;
                Directory.CreateDirectory(m_clientpath);
                foreach (string file in Directory.GetFiles(m_clientpath))
                    File.Delete(file);
                foreach (string file in Directory.GetFiles(BackupPath))
                    File.Copy(file, Path.Combine(m_clientpath, Path.GetFileName(file)), true);
            }
            catch (Exception e)
            {
                Log(true, e.Message);
            }
        }

        /// <summary>The files of a local folder (none when it does not exist).</summary>
        protected SimpleFile[] GetFilesInfo(string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
                return new SimpleFile[0];
            return Directory.GetFiles(path).Select(f => new SimpleFile(new FileInfo(f))).ToArray();
        }

        /// <summary>
        /// Whether the client files match the server files by name, size and time of saving; with
        /// <paramref name="clientMayHaveMore"/> the client may hold files the server lacks.
        /// </summary>
        protected bool SameFiles(SimpleFile[] clientFiles, SimpleFile[] serverFiles, bool clientMayHaveMore)
        {
            if (!clientMayHaveMore && clientFiles.Length != serverFiles.Length)
                return false;
            Dictionary<string, SimpleFile> client = new Dictionary<string, SimpleFile>(StringComparer.OrdinalIgnoreCase);
            foreach (SimpleFile file in clientFiles)
                client[file.Name] = file;
            foreach (SimpleFile file in serverFiles)
            {
                SimpleFile local;
                if (!client.TryGetValue(file.Name, out local) || local.Size != file.Size || local.LastWriteTimeUtc != file.LastWriteTimeUtc)
                    return false;
            }
            return true;
        }
    }

    /// <summary>Name, size and time of saving (UTC) of a file on the server or in a local folder.</summary>
    public class SimpleFile
    {
        public readonly string Name;
        public readonly long Size;
        public readonly DateTime LastWriteTimeUtc;

        public SimpleFile(ServerFileInfo file)
        {
            Name = Path.GetFileName(file.LocalFileName);
            Size = file.FileSize;
            LastWriteTimeUtc = file.LastWriteTimeUtc;
        }

        public SimpleFile(FileInfo file)
        {
            Name = file.Name;
            Size = file.Length;
            LastWriteTimeUtc = file.LastWriteTimeUtc;
        }
    }

    // The address books are reached by their short names: iomur.ioma (Simadyn), iomus.ioma (TDC).
    partial class SimadynFileHolder
    {
        public static new SimadynFileHolder ioma => Instance;
    }

    partial class TdcFileHolder
    {
        public static new TdcFileHolder ioma => Instance;
    }
}
