// What the Sigmatek address book adaptor (qualelia/Client/IoManager/Sigmatek/SigmatekAdaptor.cs) names: its upload
// and download dialogs are the server file transfer dialogs iomc and iomb, its module page the Sigmatek module page.
global using Dlg_UploadProgress = iomc;
global using Dlg_AdbSelection = iomb;
global using SigmatekModuleControl = IoManagerSigmatek.PlusControl.SigmatekModuleControl;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace qualelia.Client.VersTree { internal static class NamespaceMarker { } }

namespace qualelia.Utility
{
    /// <summary>The version type the Sigmatek adaptor's using alias names (it uses no member of it).</summary>
    internal class Version
    {
    }
}

namespace qualelia.Client.IoManager
{
    /// <summary>The window's texts under the name the address book adaptors read them by.</summary>
    internal static class IoManagerText
    {
        public static string Get(string name, params object[] args) => IOManagerResources.GetString(name, args);
    }

    /// <summary>
    /// The address books (*.txt) of one kind in a client folder (adbFolder), mirrored on the server: the adaptor
    /// registered for the kind (adaptor) and the books read from the folder by name.
    /// </summary>
    internal abstract class IoAdaptor
    {
        protected static IoAdaptor adaptor;

        protected string adbFolder = "";

        private readonly Dictionary<string, AdbDescriptor> books = new Dictionary<string, AdbDescriptor>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The folder of the books.</summary>
        protected string adbFolderPath => adbFolder;

        /// <summary>The books were checked: the list is read from the folder again.</summary>
        protected virtual void OnAddressbookChecked()
        {
            UpdateAddressbookList(false);
        }

        protected bool UpdateAddressbookList() => UpdateAddressbookList(false);

        /// <summary>
        /// Reads the list of books from the folder (refresh: each known book's file is read again); true when a book
        /// came, went or (refresh) changed.
        /// </summary>
        public virtual bool UpdateAddressbookList(bool refresh)
        {
            string[] files = Directory.Exists(adbFolder) ? Directory.GetFiles(adbFolder, "*.txt") : new string[0];
            HashSet<string> names = new HashSet<string>(files.Select(Path.GetFileNameWithoutExtension), StringComparer.OrdinalIgnoreCase);
            bool changed = false;
            foreach (string name in names)
                if (!books.ContainsKey(name))
                {
                    books[name] = new AdbDescriptor(name, Path.Combine(adbFolder, name + ".txt"));
                    changed = true;
                }
            foreach (string name in books.Keys.Where(n => !names.Contains(n)).ToList())
            {
                books.Remove(name);
                changed = true;
            }
            if (refresh)
                foreach (AdbDescriptor book in books.Values)
                    changed |= book.Reload();
            return changed;
        }

        /// <summary>The book of that name; an unknown name is registered (its file may follow).</summary>
        public AdbDescriptor GetAdbByName(string name)
        {
            AdbDescriptor book;
            if (!books.TryGetValue(name, out book))
                books[name] = book = new AdbDescriptor(name, Path.Combine(adbFolder, name + ".txt"));
            return book;
        }
    }

    /// <summary>
    /// An address book file of an adaptor: the file it was made from (LastBrowsedPath, the FileName of its
    /// [QUALELIA] section, which the adaptor appends when it makes the book).
    /// </summary>
    internal class AdbDescriptor
    {
        private DateTime loaded = DateTime.MinValue;

        public AdbDescriptor(string name, string file)
        {
            Name = name;
            FilePath = file;
            Reload();
        }

        public string Name { get; }
        public string FilePath { get; }
        public string LastBrowsedPath { get; private set; }

        /// <summary>Reads the file again when it changed since; true when it changed.</summary>
        public bool Reload()
        {
            DateTime time = File.Exists(FilePath) ? File.GetLastWriteTimeUtc(FilePath) : DateTime.MinValue;
            if (time == loaded)
                return false;
            loaded = time;
            LastBrowsedPath = null;
            if (time == DateTime.MinValue)
                return true;
            bool section = false;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string text = line.Trim();
                if (text.StartsWith("["))
                    section = text.Equals("[QUALELIA]", StringComparison.OrdinalIgnoreCase);
                else if (section && text.StartsWith("FileName=", StringComparison.OrdinalIgnoreCase))
                    LastBrowsedPath = text.Substring("FileName=".Length);
            }
            return true;
        }

        /// <summary>The book can be put on the server: its files are reachable (else it throws).</summary>
        public void CheckServerSide()
        {
            IPdaServerManager2 server = iomjp.Instance?.ServerManager as IPdaServerManager2;
            if (server == null || server.GetServerSideFileHandler() == null)
                throw new InvalidOperationException("The server's files cannot be reached.");
        }
    }
}

namespace IoManagerSigmatek.PlusControl
{
    internal partial class SigmatekModuleControl
    {
        /// <summary>The address books changed: the symbol window is closed (its symbols are stale) and the symbol link follows the module.</summary>
        public void UpdateAddressbook()
        {
            CloseEditorForm();
            UpdateSymbolLinkEnabled();
        }
    }
}

public partial class iomjp
{
    /// <summary>The window's cache of pages (iomt), where the Sigmatek adaptor finds the open module pages.</summary>
    public System.Collections.Hashtable InterfaceControls => iomt;
}
