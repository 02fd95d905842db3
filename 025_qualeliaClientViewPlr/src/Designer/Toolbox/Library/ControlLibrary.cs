/*
 * Keeps the set of control libraries open in the designer and reads and writes them as XML.
 * ControlLibraryStore owns the list of loaded libraries and names new or loaded ones so they don't
 * clash with other loaded names. It saves a single library to a file the user picks, and persists
 * the whole list, with each library's path and saved flag, in one store file under the client
 * path. ControlLibrary is the root folder of such a tree: it wraps its contents in a Root element
 * together with the layout backup files its controls refer to. Failures while loading or saving
 * files are caught; Load, Save and SaveStore log them and LoadStore ignores them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.Designer.Toolbox.Library
{
    internal class ControlLibraryStore
    {
        /// <summary>
        /// Passed to every item's load and save, and used to look up the client path service for
        /// the store file.
        /// </summary>
        private readonly IViewHost3 viewHost;

        public ControlLibraryStore(IViewHost3 viewHost)
        {
            this.viewHost = viewHost;
        }

        /// <summary>
        /// Order is the order in which libraries were created or loaded, and SaveStore writes them
        /// in this order.
        /// </summary>
        private readonly List<ControlLibrary> loadedControlLibraries = new List<ControlLibrary>();

        /// <summary>
        /// Returns a read-only wrapper, so callers change the list only through NewLibrary, Load,
        /// LoadStore and Close.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<ControlLibrary> LoadedControlLibraries
        {
            get { return loadedControlLibraries.AsReadOnly(); }
        }

        /// <summary>
        /// The library is registered at once, so the next GenerateNewName call sees its name as
        /// taken.
        /// </summary>
        public ControlLibrary NewLibrary()
        {
            ControlLibrary library = new ControlLibrary { Name = GenerateNewName() };
            loadedControlLibraries.Add(library);
            return library;
        }

        /// <summary>
        /// Takes the name from the file name without its extension. A null or empty path, or one
        /// ending in a separator, yields an empty name and returns null without touching the list.
        /// </summary>
        public ControlLibrary Load(string path)
        {
            string name = System.IO.Path.GetFileNameWithoutExtension(path);
            if (string.IsNullOrEmpty(name))
                return null;
            // Uniqueness is settled before the file is read: if "Tools" is already loaded, a
            // second Tools file becomes "Tools1".
            name = GetUniqueName(loadedControlLibraries, name);

            ControlLibrary library = new ControlLibrary { Path = path };
            // If reading fails, the error is logged and the library is still named, added and
            // returned, holding whatever was read before the failure.
            try
            {
                using (FileStream fileStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(fileStream);
                    library.LoadFromXml(viewHost, xmlDoc.DocumentElement);
                }
            }
            catch (System.Exception exc)
            {
                Logging.qualeliaLogger.Log(Logging.Level.Exception, "Error loading control library " + exc.Message);
            }
            // Set after loading because LibraryFolder.LoadFromXml overwrites Name with the name
            // stored in the file.
            library.Name = name;
            loadedControlLibraries.Add(library);
            return library;
        }

        public void Close(ControlLibrary controlLibrary)
        {
            loadedControlLibraries.Remove(controlLibrary);
        }

        /// <summary>
        /// Writes a ControlLibrary element that wraps the Root element produced by SaveToXml.
        /// File.CreateText truncates an existing file first. Name, Path and Saved change only if
        /// the whole write completes without an exception; otherwise they keep their old values.
        /// </summary>
        public void Save(ControlLibrary controlLibrary, string path)
        {
            try
            {
                using (StreamWriter writer = File.CreateText(path))
                {
                    using (XmlTextWriter xmlOut = new XmlTextWriter(writer))
                    {
                        xmlOut.WriteStartDocument();
                        // Formatting is set before the first element is written, so all elements
                        // are indented.
                        xmlOut.Formatting = Formatting.Indented;
                        xmlOut.WriteStartElement("ControlLibrary");
                        controlLibrary.SaveToXml(viewHost, xmlOut);
                        xmlOut.WriteEndElement();
                        xmlOut.Close();
                    }
                }
                // The library is renamed after the file, without the uniqueness check that Load
                // applies.
                controlLibrary.Name = System.IO.Path.GetFileNameWithoutExtension(path);
                controlLibrary.Path = path;
                controlLibrary.Saved = true;
            }
            catch (System.Exception exc)
            {
                Logging.qualeliaLogger.Log(Logging.Level.Exception, "Error saving control library " + exc.Message);
            }

        }

        /// <summary>
        /// Prefills the dialog with the current file name and folder when the library has a path,
        /// and with the library name otherwise. Cancelling leaves the library and its file
        /// untouched.
        /// </summary>
        public void SaveAs(ControlLibrary controlLibrary)
        {
            bool hasPath = !string.IsNullOrEmpty(controlLibrary.Path);
            SaveFileDialog fileDialog = new SaveFileDialog
            {
                Filter = Resources.ControlLibraryFileFilter,
                FileName = hasPath
                    ? System.IO.Path.GetFileName(controlLibrary.Path)
                    : controlLibrary.Name
            };
            if (hasPath)
            {
                fileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(controlLibrary.Path);
            }
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                Save(controlLibrary, fileDialog.FileName);
            }
        }

        /// <summary>
        /// Saves the libraries storage file.
        /// </summary>
        public void SaveStore()
        {
            // GetStorePath returns null when no IClientPath service exists; File.CreateText then
            // throws, and that is caught and logged below.
            string path = GetStorePath();
            try
            {
                using (StreamWriter writer = File.CreateText(path))
                {
                    using (XmlTextWriter xmlOut = new XmlTextWriter(writer))
                    {
                        xmlOut.WriteStartDocument();
                        xmlOut.Formatting = Formatting.Indented;
                        xmlOut.WriteStartElement("ControlLibraries");
                        // Each entry holds Path, Saved and then the Root contents, which is the
                        // shape LoadStore reads back. Libraries that have no file of their own are
                        // thereby kept with their full contents.
                        foreach (var library in LoadedControlLibraries)
                        {
                            xmlOut.WriteStartElement("ControlLibrary");
                            XmlHelper.AddElement(xmlOut, "Path", library.Path);
                            XmlHelper.AddElement(xmlOut, "Saved", library.Saved);
                            library.SaveToXml(viewHost, xmlOut);
                            xmlOut.WriteEndElement();
                        }
                        xmlOut.WriteEndElement();
                        xmlOut.Close();
                    }
                }
            }
            catch (System.Exception exc)
            {
                Logging.qualeliaLogger.Log(Logging.Level.Exception, "Error saving control library " + exc.Message);
            }
        }

        /// <summary>
        /// Loads the libraries storage file.
        /// </summary>
        public void LoadStore()
        {
            // Appends to the current list without clearing it or making names unique. A missing
            // file or bad XML is ignored silently, and libraries read before the failure stay in
            // the list.
            string path = GetStorePath();
            try
            {
                using (FileStream fileStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(fileStream);
                    foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
                    {
                        XmlElement el = node as XmlElement;
                        // Skips non-element nodes such as whitespace and comments, and skips
                        // elements with other names.
                        if (el == null || el.Name != "ControlLibrary")
                            continue;
                        ControlLibrary library = new ControlLibrary
                        {
                            Path = XmlHelper.LoadElementString(el, "Path", string.Empty),
                            Saved = XmlHelper.LoadElementBool(el, "Saved", true)
                        };
                        library.LoadFromXml(viewHost, el);
                        loadedControlLibraries.Add(library);
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        private string GetStorePath()
        {
            // The IClientPath service turns the fixed store file name into an absolute path.
            // Without the service the result is null.
            IClientPath clientPath = viewHost.GetService(typeof(IClientPath)) as IClientPath;
            return clientPath != null
                ? clientPath.GetAbsolutePath("ControlLibraries.qpanellib")
                : null;
        }

        private string GenerateNewName()
        {
            // Tries the plain resource text first and then appends " 2", " 3" and so on: if N and
            // "N 2" are taken, the result is "N 3". Numbering starts at 2 because the unnumbered
            // name counts as the first.
            int count = 2;
            string candidate = Resources.NewLibrary;
            while (NameExists(candidate))
            {
                candidate = string.Format("{0} {1}", Resources.NewLibrary, count++);
            }
            return candidate;
        }

        private bool NameExists(string name)
        {
            // Exact, case-sensitive comparison against every loaded library.
            return loadedControlLibraries.Exists(library => library.Name == name);
        }

        /// <summary>
        /// Always returns a name not used by any library in the list, appending a number if needed.
        /// </summary>
        private string GetUniqueName(List<ControlLibrary> list, string proposal)
        {
            bool accepted = true;
            // Keeps the original text so that suffixes replace each other instead of piling up,
            // giving "Tools2" rather than "Tools12".
            string strippedProposal = proposal;

            foreach (ControlLibrary lib in list)
            {
                if (lib.Name == proposal)
                {
                    accepted = false;
                    break;
                }
            }
            if (accepted)
            {
                return proposal;
            }
            // The suffix is appended with no space and starts at 1, unlike GenerateNewName. With
            // "Tools" and "Tools1" taken, the result is "Tools2". Each rejected candidate restarts
            // the scan of the whole list.
            int i = 1;
            while (!accepted)
            {
                proposal = strippedProposal + i;
                accepted = true;

                foreach (ControlLibrary lib in list)
                {
                    if (lib.Name == proposal)
                    {
                        i++;
                        accepted = false;
                        break;
                    }
                }
            }
            return proposal;
        }
    }

    /// <summary>
    /// The root folder of one library. It adds a file Path, a Saved flag and an image shown in the
    /// toolbox.
    /// </summary>
    internal class ControlLibrary : LibraryFolder
    {
        public string Path
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to true, and the store writes it out and restores it; nothing here sets it to
        /// false.
        /// </summary>
        public bool Saved { get; set; } = true;

        public Image Image { get; set; } = Resources.library;

        /// <summary>
        /// Expects the element that contains Root. Without Root, no contents are loaded and Name is
        /// not set here, and the backup loader receives null and returns. Backup files are handed
        /// to the host's backup storage after the tree has been read.
        /// </summary>
        public override void LoadFromXml(IViewHost3 viewHost3, XmlElement controlLibraryNode)
        {
            XmlElement root = controlLibraryNode["Root"];
            if (root != null)
            {
                base.LoadFromXml(viewHost3, root);
            }
            LibraryBackupFilesXml backupFilesXml = new LibraryBackupFilesXml();
            backupFilesXml.LoadFromXml(viewHost3, this, root);
        }

        public override void SaveToXml(IViewHost3 viewHost3, XmlTextWriter xmlOut)
        {
            // Root holds the Name and Children written by the base class, followed by BackupFiles.
            // LoadFromXml reads both parts from Root.
            xmlOut.WriteStartElement("Root");
                base.SaveToXml(viewHost3, xmlOut);
                SaveBackupFilesToXml(viewHost3, xmlOut);
            xmlOut.WriteEndElement();
        }

        private void SaveBackupFilesToXml(IViewHost3 viewHost3, XmlTextWriter xmlOut)
        {
            LibraryBackupFilesXml backupFilesXml = new LibraryBackupFilesXml();
            backupFilesXml.SaveToXml(viewHost3, this, xmlOut);
        }

        /// <summary>
        /// Depth-first search by reference. It returns the library itself for a top-level item, and
        /// null if the item is not in the tree or is the library itself.
        /// </summary>
        public LibraryFolder GetParent(LibraryItem child)
        {
            return GetParentHelper(this, child);
        }

        private LibraryFolder GetParentHelper(LibraryFolder folder, LibraryItem child)
        {

            foreach (LibraryItem item in folder.Children)
            {
                if (item == child)
                {
                    return folder;
                }
                LibraryFolder item2 = item as LibraryFolder;
                if (item2 != null)
                {
                    LibraryFolder parentHelper = this.GetParentHelper(item2, child);
                    if (parentHelper != null)
                    {
                        return parentHelper;
                    }
                }
            }
            return null;
        }

        public string GetShortFileName()
        {
            // Returns empty when there is no path or when extracting the name throws.
            if (string.IsNullOrEmpty(this.Path))
            {
                return string.Empty;
            }
            try
            {
                return System.IO.Path.GetFileNameWithoutExtension(this.Path);
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Keeps the folder and extension and swaps only the name: C:\libs\a.qpanellib with "b"
        /// becomes C:\libs\b.qpanellib. It returns false and leaves Path unchanged when there is no
        /// path or no extension. Only the Path property changes; the file and Name stay as they
        /// are.
        /// </summary>
        public bool ReplaceShortFileNameInPath(string newFileName)
        {
            if (string.IsNullOrEmpty(this.Path))
            {
                return false;
            }

            string extension = System.IO.Path.GetExtension(this.Path);
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }
            try
            {
                string path = System.IO.Path.GetDirectoryName(this.Path);
                this.Path = path + @"\" + newFileName + extension;
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
    }
}
