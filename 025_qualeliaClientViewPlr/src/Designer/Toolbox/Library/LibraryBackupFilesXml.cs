/*
 * Moves layout backup files between the host's backup storage and a library's XML. Saving walks
 * the library tree, collects the backup file names its controls reference, and writes each stored
 * file as a FileName plus base64 Content pair. Loading reads those pairs back and hands the
 * decoded bytes to the storage. Both directions get the storage service from the view host.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using qualelia.Client.View.Plr.Designer.Serialization;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.Designer.Toolbox.Library
{
    internal class LibraryBackupFilesXml
    {
        public void SaveToXml(IViewHost3 viewHost3, ControlLibrary controlLibrary, XmlTextWriter xmlOut)
        {
            ILayoutFileBackupStorage backupStorage = viewHost3.GetService<ILayoutFileBackupStorage>();
            // The set removes duplicates, so a file referenced by several controls is written only
            // once.
            HashSet<string> backupFileNames = new HashSet<string>(EnumerateBackupFiles(controlLibrary));
            xmlOut.WriteStartElement("BackupFiles");
            foreach (string backupFileName in backupFileNames)
            {
                using (Stream stream = backupStorage.Load(backupFileName))
                {
                    // Names the storage cannot supply are skipped, so BackupFiles may hold fewer
                    // entries than names were collected.
                    if (stream == null)
                    {
                        continue;
                    }
                    xmlOut.WriteStartElement("Backup");
                        xmlOut.WriteElementString("FileName", backupFileName);
                        byte[] dataArray = ReadStream(stream);
                        var backupContent = System.Convert.ToBase64String(dataArray, 0, dataArray.Length);
                        xmlOut.WriteElementString("Content", backupContent);
                    xmlOut.WriteEndElement();
                }
            }
            xmlOut.WriteEndElement();
        }

        public void LoadFromXml(IViewHost3 viewHost3, ControlLibrary controlLibrary, XmlElement rootNode)
        {
            ILayoutFileBackupStorage backupStorage = viewHost3.GetService<ILayoutFileBackupStorage>();
            // rootNode can be null when a library has no Root element; the null-conditional turns
            // that case into an early return.
            XmlElement backupFiles = rootNode?["BackupFiles"];
            if (backupFiles == null)
            {
                return;
            }
            foreach (XmlNode node in backupFiles.ChildNodes)
            {
                // Skips whitespace, comments and elements with other names.
                if (node.Name != "Backup")
                {
                    continue;
                }
                string filename = XmlHelper.LoadElementString(node, "FileName");
                string content = XmlHelper.LoadElementString(node, "Content");
                // Invalid base64 in Content makes FromBase64String throw, which ends the loop and
                // passes the error to the caller.
                backupStorage.AddBackup(filename, System.Convert.FromBase64String(content));
            }
        }

        /// <summary>
        /// Depth-first walk: folders yield the names from their descendants, and controls yield the
        /// file names listed on their serialized control.
        /// </summary>
        private IEnumerable<string> EnumerateBackupFiles(LibraryItem item)
        {
            LibraryFolder folder = item as LibraryFolder;
            if (folder != null)
            {
                foreach (LibraryItem child in folder.Children)
                {
                    foreach (string backupFileName in EnumerateBackupFiles(child))
                    {
                        yield return backupFileName;
                    }
                }
            }
            SerializedControl serialData = (item as LibraryControl)?.Control;
            if (serialData != null)
            {
                foreach (var backupFileName in serialData.BackupFileNames.Select(backupFileName => backupFileName.FileName))
                    yield return backupFileName;
            }
        }

        private static byte[] ReadStream(Stream input)
        {
            // Copies the rest of the stream into memory so it can be base64-encoded in one piece.
            using (MemoryStream ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
