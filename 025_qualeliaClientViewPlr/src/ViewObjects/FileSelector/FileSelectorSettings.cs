/*
 * Keeps the look and behaviour settings of a file-selector view, and moves them between the
 * plugin's profile store (PlrViewPlugin.Profiler, keyed by section and name) and XML. The
 * constructor fills every field from the profile first, so the XML loaders can use the current
 * values as fallbacks and override only the elements that are present. LoadFromXml accepts the
 * FileSelectorViewObject layout and a FilePicker layout; the FilePicker layout is mapped onto a
 * single static monitored folder with the Dat extension. Monitored folders and placeholders are
 * stored as 1-based numbered entries next to a separate count field.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.Client.View.Plr.ViewObjects.FileSelector
{
    /// <summary>
    /// Settings for FileSelector.
    /// </summary>
    internal class FileSelectorSettings
    {
        /// <summary>
        /// Every profile key lives in this section; per-folder directories and per-placeholder
        /// values use sub-sections such as "FileSelectorView\\Directory1" and
        /// "FileSelectorView\\Value1".
        /// </summary>
        private const string RegistrySection = "FileSelectorView";

        #region XmlSerializedMembers

        public Font Font;
        public Color ForeColor;
        public Color BackColor;
        public bool ShowTooltip;
        public UserString Tooltip;

        public int MaximumNumberOfResults;
        public bool ShowFullPath;
        public bool UseFullPath;

        public FileExtension FileExtension;
        public string TargetTextChannelId;
        public bool ClearTargetSignal;

        /// <summary>
        /// The registry loader reads exactly this many numbered folders, while both savers write
        /// the count as stored and then one entry per list element. Keep it equal to
        /// MonitoredFolders.Count so that a later registry load reads back every folder.
        /// </summary>
        public int MonitoredFolderNo;
        public List<MonitoredFolder> MonitoredFolders;

        public string Criteria;

        /// <summary>
        /// Same count-versus-list rule as MonitoredFolderNo, applied to Placeholders and the
        /// registry loader.
        /// </summary>
        public int PlaceholderNo;
        public List<PlaceholderItem> Placeholders;

        #endregion

        /// <summary>
        /// Loading here ensures both lists exist before any XML load, because the XML loaders call
        /// Clear on them without a null check.
        /// </summary>
        public FileSelectorSettings()
        {
            LoadFromRegistry();
        }

        public void LoadFromRegistry()
        {
            var profile = PlrViewPlugin.Profiler;

            Font = profile.ReadProfileFont(RegistrySection, "Font", Control.DefaultFont);
            ForeColor = profile.ReadProfileColor(RegistrySection, "ForeColor", Color.Black);
            BackColor = profile.ReadProfileColor(RegistrySection, "BackColor", Color.White);
            ShowTooltip = profile.ReadProfileBool(RegistrySection, "ShowTooltip", false);
            Tooltip = UserString.FromString(profile.ReadProfileString(RegistrySection, "Tooltip", string.Empty));

            MaximumNumberOfResults = profile.ReadProfileInt(RegistrySection, "MaximumNumberOfResults", 5);

            ShowFullPath = profile.ReadProfileBool(RegistrySection, "ShowFullPath", true);
            UseFullPath = profile.ReadProfileBool(RegistrySection, "UseFullPath", true);

            // The numeric FileEnding key is read first; a non-empty string under the older
            // FileExtension key then overrides it. For example, FileEnding=0 with
            // FileExtension="csv" yields FileExtension.Csv.
            FileExtension = (FileExtension)profile.ReadProfileInt(RegistrySection, "FileEnding", (int)FileExtension.All);
            var oldFileExtension = profile.ReadProfileString(RegistrySection, "FileExtension", string.Empty);
            if (!string.IsNullOrEmpty(oldFileExtension))
            {
                FileExtension = ConvertOldFileExtension(oldFileExtension);
            }

            TargetTextChannelId = profile.ReadProfileString(RegistrySection, "TargetTextChannelId", string.Empty);
            ClearTargetSignal = profile.ReadProfileBool(RegistrySection, "ClearTargetSignal", false);

            MonitoredFolderNo = profile.ReadProfileInt(RegistrySection, "MonitoredFolderNo", 0);
            MonitoredFolders = new List<MonitoredFolder>();

            // A count of zero or below skips the loop and leaves an empty list.
            for (var i = 0; i < MonitoredFolderNo; i++)
            {
                var folder = new MonitoredFolder();
                MonitoredFolders.Add(folder);

                // Numbering starts at 1, so the first folder reads sub-section
                // "FileSelectorView\\Directory1" and key "UseSubDirectories1" in the main section.
                var num = (i + 1).ToString();
                //MonitoredFolder path
                folder.Directory.LoadFromRegistry(profile, RegistrySection + "\\Directory" + num);
                // Called only after Directory has been loaded, so it sees the loaded directory
                // settings.
                folder.UpdateMode();

                //Subdirectories
                folder.UseSubDirectories = profile.ReadProfileBool(RegistrySection, "UseSubDirectories" + num, false);
            }

            Criteria = profile.ReadProfileString(RegistrySection, "Criteria", string.Empty);

            PlaceholderNo = profile.ReadProfileInt(RegistrySection, "PlaceholderNo", 0);
            Placeholders = new List<PlaceholderItem>();

            for (var i = 0; i < PlaceholderNo; i++)
            {
                var item = new PlaceholderItem();
                Placeholders.Add(item);

                // Each placeholder's name sits in the main section as "PlaceholderN", and its
                // value sits in its own sub-section "ValueN".
                var num = (i + 1).ToString();
                item.Placeholder = profile.ReadProfileString(RegistrySection, "Placeholder" + num, string.Empty);
                item.Value.LoadFromRegistry(profile, RegistrySection + "\\Value" + num);
            }
        }

        /// <summary>
        /// The match is exact and case-sensitive: "dat" maps to Dat, while "DAT", ".dat" or any
        /// unknown text fall back to All.
        /// </summary>
        private FileExtension ConvertOldFileExtension(string oldFileExtension)
        {
            switch (oldFileExtension)
            {
                case "dat": return FileExtension.Dat;
                case "txt": return FileExtension.Txt;
                case "csv": return FileExtension.Csv;
                default: return FileExtension.All;
            }
        }

        /// <summary>
        /// Writes the same sections and 1-based numbering that LoadFromRegistry reads, with counts
        /// taken from the fields and entries from the lists.
        /// </summary>
        public void SaveToRegistry()
        {
            var profile = PlrViewPlugin.Profiler;

            profile.WriteProfileFont(RegistrySection, "Font", Font);
            profile.WriteProfileColor(RegistrySection, "ForeColor", ForeColor);
            profile.WriteProfileColor(RegistrySection, "BackColor", BackColor);
            profile.WriteProfileBool(RegistrySection, "ShowTooltip", ShowTooltip);
            profile.WriteProfileString(RegistrySection, "Tooltip", Tooltip.Content);

            profile.WriteProfileInt(RegistrySection, "MaximumNumberOfResults", MaximumNumberOfResults);

            profile.WriteProfileBool(RegistrySection, "ShowFullPath", ShowFullPath);
            profile.WriteProfileBool(RegistrySection, "UseFullPath", UseFullPath);

            // Only the numeric FileEnding key is written; the string FileExtension key is read by
            // the loaders but is not written here.
            profile.WriteProfileInt(RegistrySection, "FileEnding", (int)FileExtension);
            profile.WriteProfileString(RegistrySection, "TargetTextChannelId", TargetTextChannelId);
            profile.WriteProfileBool(RegistrySection, "clearTargetSignal", ClearTargetSignal);

            profile.WriteProfileInt(RegistrySection, "MonitoredFolderNo", MonitoredFolderNo);
            for (var i = 0; i < MonitoredFolders.Count; i++)
            {
                MonitoredFolder folder = MonitoredFolders[i];

                var num = (i + 1).ToString();
                folder.Directory.SaveToRegistry(profile, RegistrySection + "\\Directory" + num);
                profile.WriteProfileBool(RegistrySection, "UseSubDirectories" + num, folder.UseSubDirectories);
            }

            profile.WriteProfileString(RegistrySection, "Criteria", Criteria);

            profile.WriteProfileInt(RegistrySection, "PlaceholderNo", PlaceholderNo);
            for (var i = 0; i < Placeholders.Count; i++)
            {
                var item = Placeholders[i];
                var num = (i + 1).ToString();

                profile.WriteProfileString(RegistrySection, "Placeholder" + num, item.Placeholder);
                item.Value.SaveToRegistry(profile, RegistrySection + "\\Value" + num);
            }
        }

        /// <summary>
        /// FileSelectorViewObject is checked first, so when both child elements exist only that one
        /// is read. When neither exists, every field keeps its current value.
        /// </summary>
        public void LoadFromXml(IViewHost3 viewHost, XmlNode xmlIn)
        {
            if (xmlIn["FileSelectorViewObject"] != null) { LoadFileSelectorXmlSettings(xmlIn); }
            else if (xmlIn["FilePicker"] != null) { LoadFilePickerXmlSettings(xmlIn); }
        }

        private void LoadFileSelectorXmlSettings(XmlNode xmlIn)
        {
            var node = xmlIn["FileSelectorViewObject"];

            // Each helper receives the current value as its default, so a missing element leaves
            // the value from the profile or an earlier load untouched.
            Font = XmlHelper.LoadElementFont(node, "Font", Font);
            ForeColor = XmlHelper.LoadElementColor(node, "ForeColor", ForeColor);
            BackColor = XmlHelper.LoadElementColor(node, "BackColor", BackColor);
            ShowTooltip = XmlHelper.LoadElementBool(node, "ShowTooltip", ShowTooltip);

            // The existing Tooltip object is filled in place, and only when the element exists.
            if (node["Tooltip"] != null) Tooltip.LoadFromXml(node["Tooltip"]);

            MaximumNumberOfResults = XmlHelper.LoadElementInt(node, "MaximumNumberOfResults", MaximumNumberOfResults);

            ShowFullPath = XmlHelper.LoadElementBool(node, "ShowFullPath", ShowFullPath);
            UseFullPath = XmlHelper.LoadElementBool(node, "UseFullPath", UseFullPath);

            // The same override applies as in the registry loader: a non-empty legacy
            // FileExtension string replaces the numeric FileEnding.
            FileExtension = (FileExtension)XmlHelper.LoadElementInt(node, "FileEnding", (int)FileExtension);
            var oldFileExtension = XmlHelper.LoadElementString(node, "FileExtension", string.Empty);
            if (!string.IsNullOrEmpty(oldFileExtension))
            {
                FileExtension = ConvertOldFileExtension(oldFileExtension);
            }

            TargetTextChannelId = XmlHelper.LoadElementString(node, "TargetTextChannelId", TargetTextChannelId);
            ClearTargetSignal = XmlHelper.LoadElementBool(node, "ClearTargetSignal", ClearTargetSignal);

            // The list is cleared even when the MonitoredFolders element is absent. In that case
            // the list ends up empty while MonitoredFolderNo keeps its earlier value.
            MonitoredFolders.Clear();
            var monitoredFolders = node["MonitoredFolders"];
            if (monitoredFolders != null)
            {
                // The count is read from its own element, but the list is built from the
                // MonitoredFolder elements actually found. GetElementsByTagName matches
                // descendants at any depth.
                MonitoredFolderNo = XmlHelper.LoadElementInt(monitoredFolders, "MonitoredFolderNo", 0);
                var folderNodes = monitoredFolders.GetElementsByTagName("MonitoredFolder");
                foreach (XmlNode subNode in folderNodes)
                {
                    var folder = new MonitoredFolder();

                    folder.Directory.LoadFromXml(subNode);
                    folder.UpdateMode();
                    folder.UseSubDirectories = XmlHelper.LoadElementBool(subNode, "UseSubDirectories", false);

                    MonitoredFolders.Add(folder);
                }
            }

            Criteria = XmlHelper.LoadElementString(node, "Criteria", Criteria);

            // The clear-then-rebuild rule is the same as for monitored folders: an absent
            // Placeholders element empties the list but keeps PlaceholderNo.
            Placeholders.Clear();
            var placeholders = node["Placeholders"];
            if (placeholders != null)
            {
                PlaceholderNo = XmlHelper.LoadElementInt(placeholders, "PlaceholderNo", 0);
                // Each PlaceholderItem element becomes one item, independent of the PlaceholderNo
                // value read just above.
                var placeHolderNodes = placeholders.GetElementsByTagName("PlaceholderItem");
                foreach (XmlNode subNode in placeHolderNodes)
                {
                    var item = new PlaceholderItem();
                    item.LoadFromXml(subNode);
                    Placeholders.Add(item);
                }
            }
        }

        /// <summary>
        /// Maps the FilePicker layout onto these settings. Fields it does not touch keep their
        /// current values.
        /// </summary>
        private void LoadFilePickerXmlSettings(XmlNode xmlIn)
        {
            var node = xmlIn["FilePicker"];

            var folder = XmlHelper.LoadElementString(node, "Folder", string.Empty);

            MonitoredFolders.Clear();
            // An empty or missing Folder element leaves no monitored folder at all. Otherwise
            // exactly one static folder is created, with the subfolder flag taken from
            // IncludeSubFolders.
            if (!string.IsNullOrEmpty(folder))
            {
                var includeSubFolders = XmlHelper.LoadElementBool(node, "IncludeSubFolders", false);
                var monitoredFolder = new MonitoredFolder(new DynValueTextSettings(folder), MonitoredFolderMode.Static, includeSubFolders);

                MonitoredFolders.Add(monitoredFolder);
            }

            // The FilePicker element Pattern supplies Criteria; the current Criteria is the
            // fallback.
            Criteria = XmlHelper.LoadElementString(node, "Pattern", Criteria);
            UseFullPath = XmlHelper.LoadElementBool(node, "UseFullPath", UseFullPath);

            var targetTextChannel = node["TargetTextChannel"];
            // The channel id is nested one level deeper here, as TargetTextChannel/ChannelId.
            if (targetTextChannel != null)
            {
                TargetTextChannelId = XmlHelper.LoadElementString(targetTextChannel, "ChannelId", TargetTextChannelId);
            }

            // This layout carries no extension setting, so Dat is set regardless of the XML
            // content.
            FileExtension = FileExtension.Dat;
        }

        /// <summary>
        /// Always writes the FileSelectorViewObject layout wrapped in one element, in the order
        /// LoadFileSelectorXmlSettings reads. A FilePicker input is therefore saved back in the new
        /// layout.
        /// </summary>
        public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("FileSelectorViewObject");

            XmlHelper.AddElement(xmlOut, "Font", Font);
            XmlHelper.AddElement(xmlOut, "ForeColor", ForeColor);
            XmlHelper.AddElement(xmlOut, "BackColor", BackColor);
            XmlHelper.AddElement(xmlOut, "ShowTooltip", ShowTooltip);

            // A null Tooltip writes no element; on load, the tooltip then keeps its current value.
            Tooltip?.SaveToXml(xmlOut, "Tooltip");

            XmlHelper.AddElement(xmlOut, "MaximumNumberOfResults", MaximumNumberOfResults);

            XmlHelper.AddElement(xmlOut, "ShowFullPath", ShowFullPath);
            XmlHelper.AddElement(xmlOut, "UseFullPath", UseFullPath);
            XmlHelper.AddElement(xmlOut, "FileEnding", (int)FileExtension);
            XmlHelper.AddElement(xmlOut, "TargetTextChannelId", TargetTextChannelId);
            XmlHelper.AddElement(xmlOut, "ClearTargetSignal", ClearTargetSignal);

            xmlOut.WriteStartElement("MonitoredFolders");
            // The count is written inside MonitoredFolders, before the folder entries, because the
            // loader reads it from that element.
            XmlHelper.AddElement(xmlOut, "MonitoredFolderNo", MonitoredFolderNo);
            foreach (var folder in MonitoredFolders)
            {
                xmlOut.WriteStartElement("MonitoredFolder");
                folder.Directory.SaveToXml(xmlOut);
                XmlHelper.AddElement(xmlOut, "UseSubDirectories", folder.UseSubDirectories);
                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();

            XmlHelper.AddElement(xmlOut, "Criteria", Criteria);

            xmlOut.WriteStartElement("Placeholders");
            // PlaceholderNo is written from the field, not from Placeholders.Count, so the two
            // stay as consistent as the fields themselves.
            XmlHelper.AddElement(xmlOut, "PlaceholderNo", PlaceholderNo);
            foreach (var item in Placeholders)
            {
                xmlOut.WriteStartElement("PlaceholderItem");
                item.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();

            // Closes the FileSelectorViewObject element opened at the start.
            xmlOut.WriteEndElement();
        }
    }
}
