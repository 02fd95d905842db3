/*
 * Shows a drop-down of files found in configured folders and writes the picked file's name to a
 * target text channel. Opening the drop-down starts a background search. Folder paths and filter
 * placeholders come either from fixed text or from the latest value of subscribed channels. The
 * settings decide which channels are referenced, and ApplySettings re-subscribes them after
 * loading or editing. The tooltip text is built only when it pops up, from the same filter
 * criteria used for the search.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.Data;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.FileSelector
{
    /// <summary>
    /// Host-facing view that wraps a PrintableFileSelector; data arrives only through the channel
    /// references it holds in m_channels, so the AdvanceTime calls are empty.
    /// </summary>
    internal class FileSelector : IMultiSourceView, IView, IDisposable, IViewWithProperties2, IViewWithProperties, IViewWithEnable
    {
        #region Fields

        public const string PluginViewType = "FileSelector";

        private const double DEFAULT_UPDATE_TIME = 500.0;

        private readonly IViewHost3 m_viewHost;

        private readonly FileSelectorSettings m_settings;

        private bool m_locked;

        private bool m_enabled;

        private readonly PrintableFileSelector m_fileSelector;

        private ContextMenuStrip m_contextMenu;

        private ToolStripItem m_propertyMenu;

        private ToolTip m_tooltip;

        private readonly List<string> m_channelIDs;

        private IChannelInfo2[] m_channels;

        private readonly IChannelDataWriter m_channelDataWriter;

        /// <summary>
        /// Last real file the user picked, used to restore the selection after the list is rebuilt.
        /// </summary>
        private MonitoredFile m_lastItem;

        /// <summary>
        /// Sentinel rows shown while searching or when nothing matched; the selection handler
        /// ignores them so they are never written to the channel.
        /// </summary>
        private readonly MonitoredFile m_searchingEntry;

        private readonly MonitoredFile m_noFilesEntry;

        /// <summary>
        /// Set by Dispose so a search still running in the background does not fill a disposed
        /// control.
        /// </summary>
        private bool m_cancelUpdate;

        /// <summary>
        /// Guards Tooltip_OnPopup against running again while it calls SetToolTip from inside
        /// itself.
        /// </summary>
        private bool m_recursionBreak;

        /// <summary>
        /// Keeps a second drop-down from starting an overlapping search while one is still awaited.
        /// </summary>
        private bool m_searchRunning;

        #endregion


        #region Properties

        public string ViewName { get; set; } = Properties.Resources.FileSelector_DisplayName;

        #endregion


        #region Construction

        public FileSelector(IViewHost3 viewHost)
        {
            m_viewHost = viewHost;
            m_settings = new FileSelectorSettings();

            m_locked = false;
            m_enabled = true;

            m_channelIDs = new List<string>();
            m_searchingEntry = new MonitoredFile(Properties.Resources.SearchingFilesText);
            m_noFilesEntry = new MonitoredFile(Properties.Resources.NoFilesText);

            m_cancelUpdate = false;
            // The drop-down is built before ApplySettings runs, because ApplySettings styles it
            // and attaches the tooltip to it.
            m_fileSelector = new PrintableFileSelector();
            m_fileSelector.AllowDrop = true;
            m_fileSelector.Text = string.Empty;
            m_fileSelector.SelectedValueChanged += FileSelector_OnSelectedIndexChanged;
            m_fileSelector.DrawItem += FileSelector_OnDrawItem;
            m_fileSelector.DropDown += FileSelector_OnDropDown;

            m_contextMenu = new ContextMenuStrip();
            // Keeps the returned item so Locked can disable just this entry.
            m_propertyMenu = m_contextMenu.Items.Add(
                Properties.Resources.Properties + @"...",
                Properties.Resources.ShowProperties,
                OnShowProperties
            );

            m_fileSelector.ContextMenuStrip = m_contextMenu;

            // The writer is fetched once here; the selection handler and ClearTargetSignal both
            // use it to set the target channel.
            m_channelDataWriter = (IChannelDataWriter)viewHost.GetService(typeof(IChannelDataWriter));

            ApplySettings();
        }

        public event EventHandler BeginDrag;

        public event EventHandler EndDrag;

        #endregion


        #region Methods

        public Control MainControl => m_fileSelector;

        public string ViewType => PluginViewType;

        public bool Locked
        {
            get { return m_locked; }
            set
            {
                // Locking only disables the properties menu entry; the drop-down itself stays
                // usable.
                m_locked = value;
                m_propertyMenu.Enabled = !m_locked;
            }
        }

        public bool Hidden
        {
            get { return false; }
            set { }
        }

        public bool Realtime
        {
            get { return true; }
            set { }
        }

        public TimeSpan UpdateTime
        {
            get { return TimeSpan.FromMilliseconds(DEFAULT_UPDATE_TIME); }
        }

        public void AdvanceTime(long timeRef, bool bTimeResync) { }

        public void AdvanceTime(AdvanceInfo[] advanceInfos) { }

        public void HandleBeginDrag() { }

        public void HandleEndDrag() { }

        protected void OnBeginDrag(EventArgs e)
        {
            BeginDrag?.Invoke(this, e);
        }

        protected void OnEndDrag(EventArgs e)
        {
            EndDrag?.Invoke(this, e);
        }

        public void OnChannelsUpdated() { }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            m_settings.SaveToXml(m_viewHost, xmlOut);
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            m_settings.LoadFromXml(m_viewHost, xmlIn);
            ApplySettings();
        }

        public void AddChannel(string id) { }

        /// <inheritdoc />
        public void GetChannels(List<string> channels)
        {
            channels.AddRange(m_channelIDs);
        }

        public void Dispose()
        {
            // Set first so an awaited search that finishes later skips UpdateItems.
            m_cancelUpdate = true;
            // Releases the channel references taken in AddRequiredChannels.
            RemoveChannels(m_channelIDs);
            m_propertyMenu?.Dispose();
            m_contextMenu?.Dispose();
            m_fileSelector?.Dispose();
            m_tooltip?.Dispose();
        }

        public bool IsViewEnabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                m_fileSelector.Enabled = value;
                // A disabled view also drops its context menu, so properties cannot be opened
                // while disabled.
                m_fileSelector.ContextMenuStrip = m_enabled ? m_contextMenu : null;
            }
        }

        #endregion

        #region IViewWithProperties Members and Helpers

        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;

        public void ShowProperties(IWin32Window parent)
        {
            // Raised in this order: before the dialog, after the node is built, and on each save
            // through OnApplyProperties.
            BeforePropertiesShown?.Invoke(null, this);
            var properties = new GenericViewProperties();
            var node = properties.AddNode(
                Properties.Resources.FileSelector_DisplayName,
                Properties.Resources.fileSelector,
                null,
                () => new FileSelectorSettingsControl(m_settings, m_viewHost),
                false
            );

            PropertiesShown?.Invoke(node, this);
            // The save handler is attached only while the modal dialog is open and detached right
            // after it closes.
            properties.Save += OnApplyProperties;
            var form = new ViewPropertiesForm(properties);
            form.Height = 700;
            form.ShowDialog(parent);
            form.Dispose();
            properties.Save -= OnApplyProperties;
        }

        private void OnApplyProperties(object sender, EventArgs e)
        {
            ApplySettings();
            PropertiesApplied?.Invoke(null, this);
        }

        private void OnShowProperties(object sender, EventArgs e)
        {
            ShowProperties(m_fileSelector);
        }

        /// <summary>
        /// Builds the preferences node with a settings control that gets only the host, without
        /// this view's settings instance.
        /// </summary>
        public static IViewPreferencesNode CreatePreferencesNode(IViewHost3 host)
        {
            return new DynamicViewPropertiesNode(
                Properties.Resources.FileSelector_DisplayName,
                Properties.Resources.fileSelector,
                () => new FileSelectorSettingsControl(host),
                false
            );
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Copies colours and font to the control, then refreshes channel references and the
        /// tooltip; called from the constructor, after loading XML and after properties are saved.
        /// </summary>
        private void ApplySettings()
        {
            m_fileSelector.ForeColor = m_settings.ForeColor;
            m_fileSelector.BackColor = m_settings.BackColor;
            m_fileSelector.Font = m_settings.Font;

            AddRequiredChannels();
            SetupTooltip();
        }

        private void SetupTooltip()
        {
            // With tooltips off, the existing tooltip is cleared and disposed and no new one is
            // made.
            if (!m_settings.ShowTooltip)
            {
                m_tooltip?.RemoveAll();
                m_tooltip?.Dispose();
                return;
            }

            m_tooltip?.Dispose();
            m_tooltip = new ToolTip();
            m_tooltip.AutoPopDelay = 5000;
            m_tooltip.InitialDelay = 100;
            m_tooltip.ReshowDelay = 500;
            m_tooltip.Popup += Tooltip_OnPopup;
            // A single space registers the control so Popup fires; the real text is filled in
            // lazily by Tooltip_OnPopup.
            m_tooltip.SetToolTip(m_fileSelector, " ");
        }

        /// <summary>
        /// Rebuilds m_channelIDs from every dynamic folder and dynamic placeholder, then swaps the
        /// subscriptions.
        /// </summary>
        private void AddRequiredChannels()
        {
            var oldReferences = new List<string>(m_channelIDs);
            m_channelIDs.Clear();

            foreach (var folder in m_settings.MonitoredFolders)
            {
                if (folder.Mode == MonitoredFolderMode.Dynamic)
                {
                    m_channelIDs.Add(folder.Directory.ChannelId);
                }
            }

            foreach (var placeholder in m_settings.Placeholders)
            {
                if (placeholder.Mode == PlaceholderMode.Dynamic)
                {
                    m_channelIDs.Add(placeholder.Value.ChannelId);
                }
            }

            // New references are added before the old ones are released, so an ID present in both
            // lists is re-added before its old reference is dropped.
            AddChannels(m_channelIDs);
            RemoveChannels(oldReferences);
        }

        private void AddChannels(List<string> ids)
        {
            // If the host offers no IDataProvider2, m_channels keeps its previous value.
            if (!(m_viewHost.GetService(typeof(IDataProvider2)) is IDataProvider2 df))
            {
                return;
            }

            // Fills m_channels, which GetDynamicPath and GetDynamicPlaceholderValue scan for the
            // current channel values.
            df.AddReferencesEx(ids.ToArray(), out m_channels);
        }

        private void RemoveChannels(List<string> ids)
        {
            m_viewHost.DataProvider.RemoveReferences(ids.ToArray());
        }

        private void Tooltip_OnPopup(object sender, PopupEventArgs e)
        {
            if (m_recursionBreak) return;

            string tooltip;
            
            // With no custom tooltip content, the tooltip shows the resolved filter criteria, the
            // same text the search uses.
            if (string.IsNullOrEmpty(m_settings.Tooltip.Content))
            {
                tooltip = ParseFilterCriteria(m_settings.Criteria, m_settings.Placeholders);
            }
            else
            {
                tooltip = m_settings.Tooltip.Resolve(m_viewHost);
            }

            m_recursionBreak = true;

            // An empty string would remove the tooltip from the control, so a space keeps it
            // registered.
            if (string.IsNullOrEmpty(tooltip))
                tooltip = " ";

            m_tooltip.SetToolTip(m_fileSelector, tooltip);

            m_recursionBreak = false;
        }

        private void FileSelector_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Setting SelectedIndex to a sentinel row in RunSearchTask or UpdateItems also raises
            // this event, so those rows are filtered out here.
            if (m_fileSelector.SelectedItem is MonitoredFile selectedItem)
            {
                if (selectedItem.Equals(m_searchingEntry)) return;
                if (selectedItem.Equals(m_noFilesEntry)) return;

                m_lastItem = selectedItem;

                string file;

                // UseFullPath chooses the value written to the channel; ShowFullPath in
                // UpdateItems separately chooses what is displayed.
                if (m_settings.UseFullPath)
                {
                    file = selectedItem.FullName;
                }
                else
                {
                    file = selectedItem.ShortName;
                }

                file = UpdateTargetSignalValue(file);

                m_channelDataWriter.WriteTextChannelValue(m_settings.TargetTextChannelId, file);
            }
        }

        /// <summary>
        /// Briefly references the target channel to read its MaxLength and cuts the value to fit.
        /// Example: MaxLength 8 and "C:\data\run1.dat" gives "C:\data\". If the channel info has no
        /// channel, an empty string is returned.
        /// </summary>
        private string UpdateTargetSignalValue(string value)
        {
            string[] channelIds = { m_settings.TargetTextChannelId };
            var channels = m_viewHost.DataProvider.AddReferences(channelIds);
            // When the channel is not a text channel info, the value passes through unchanged.
            if (channels.Length > 0)
            {
                var content = channels[0] as ITextChannelInfo3;
                if (content != null)
                {
                    if (content.Channel is null)
                    {
                        return string.Empty;
                    }

                    if (value.Length > content.MaxLength)
                    {
                        value = value.Substring(0, content.MaxLength);
                    }
                }
            }

            m_viewHost.DataProvider.RemoveReferences(channelIds);

            return value;
        }

        private void FileSelector_OnDrawItem(object sender, DrawItemEventArgs e)
        {
            // Draws each item's ToString text, which MonitoredFile sets through UseFullName or
            // UseShortName.
            e.DrawBackground();
            TextRenderer.DrawText(e.Graphics, m_fileSelector.Items[e.Index].ToString(), e.Font, e.Bounds.Location, e.ForeColor);
        }

        private void FileSelector_OnDropDown(object sender, EventArgs e)
        {
            RunSearchTask();
        }

        /// <summary>
        /// Started from the DropDown event. The list first shows the searching row, then the file
        /// search runs on a thread-pool task, and the results replace the list afterwards.
        /// </summary>
        private async void RunSearchTask()
        {
            if (m_searchRunning) return;
            m_searchRunning = true;

            m_fileSelector.Items.Clear();
            m_fileSelector.Items.Add(m_searchingEntry);
            // Selecting the searching row shows it in the closed box; the selection handler
            // ignores it.
            m_fileSelector.SelectedIndex = 0;

            var files = await Task.Run(() => SearchFiles(m_settings.MonitoredFolders));

            if (!m_cancelUpdate)
            {
                UpdateItems(files);
            }

            // Runs even when results were skipped; ClearTargetSignal writes only when the list
            // holds just the no-files row.
            if (m_settings.ClearTargetSignal)
            {
                ClearTargetSignal();
            }

            m_searchRunning = false;
        }

        /// <summary>
        /// Rebuilds the list from the search results, marshalling to the UI thread when called from
        /// another thread.
        /// </summary>
        private void UpdateItems(List<FileInfo> files)
        {
            if (m_fileSelector.InvokeRequired)
            {
                m_fileSelector.Invoke(new Action<List<FileInfo>>(UpdateItems), files);
                return;
            }

            // BeginUpdate and EndUpdate keep the control from repainting for each added item.
            m_fileSelector.BeginUpdate();
            m_fileSelector.Items.Clear();

            foreach (var file in files)
            {
                var monitoredFile = new MonitoredFile(file);

                if (m_settings.ShowFullPath)
                {
                    monitoredFile.UseFullName();
                }
                else
                {
                    monitoredFile.UseShortName();
                }

                m_fileSelector.Items.Add(monitoredFile);
            }

            m_fileSelector.EndUpdate();
            m_fileSelector.Text = string.Empty;

            if (m_fileSelector.Items.Count > 0)
            {
                // If no item is selected, the previous pick is looked up in the new list; when it
                // is absent, IndexOf gives -1 and nothing is selected.
                if (m_fileSelector.SelectedIndex == -1 && m_lastItem != null)
                {
                    m_fileSelector.SelectedIndex = m_fileSelector.Items.IndexOf(m_lastItem);
                }
            }
            else
            {
                // An empty result shows the no-files row selected, which ClearTargetSignal then
                // detects.
                m_fileSelector.Items.Add(m_noFilesEntry);
                m_fileSelector.SelectedIndex = 0;
            }

            int numberOfItems;

            // The visible height is capped at MaximumNumberOfResults rows. Example: 3 files, limit
            // 10, ItemHeight 15 gives 3 * 15 + 2 = 47 pixels.
            if (files.Count < m_settings.MaximumNumberOfResults)
            {
                numberOfItems = files.Count;
            }
            else
            {
                numberOfItems = m_settings.MaximumNumberOfResults;
            }

            // The list is closed and reopened so the new DropDownHeight takes effect while it is
            // open.
            m_fileSelector.DroppedDown = false;
            m_fileSelector.DropDownHeight = numberOfItems * m_fileSelector.ItemHeight + 2;
            m_fileSelector.DroppedDown = true;
        }

        /// <summary>
        /// Empties the target channel when the search found no files, so a stale path does not
        /// remain.
        /// </summary>
        private void ClearTargetSignal()
        {
            if (m_fileSelector.Items.Count == 1 && m_fileSelector.Items[0] == m_noFilesEntry)
            {
                m_channelDataWriter.WriteTextChannelValue(m_settings.TargetTextChannelId, string.Empty);
            }
        }

        /// <summary>
        /// Runs on a worker thread. It resolves the filter once, then collects matches from each
        /// monitored folder, expanding wildcard folder paths into matching directories first.
        /// </summary>
        private List<FileInfo> SearchFiles(List<MonitoredFolder> monitoredFolders)
        {
            var files = new List<FileInfo>();

            if (monitoredFolders == null) return files;

            string fileSearchPattern = ParseFilterCriteria(m_settings.Criteria, m_settings.Placeholders);

            foreach (var monitoredFolder in monitoredFolders)
            {
                var path = GetMonitoredFolderPath(monitoredFolder);
                // Folders whose path resolves to empty, such as a dynamic channel with no value
                // yet, are skipped.
                if (string.IsNullOrEmpty(path)) continue;

                // The pattern is wrapped in asterisks so the criteria match anywhere in the file
                // name. For example, "run_42" becomes "*run_42*".
                fileSearchPattern = "*" + fileSearchPattern + "*";

                // A wildcard in the path is matched against directory names, and each matching
                // directory is searched with all subdirectories, whatever UseSubDirectories says.
                if (path.Contains("*") || path.Contains("?"))
                {
                    var localMonitoredFolders = SearchDirectories(path);
                    foreach (var localMonitoredFolder in localMonitoredFolders)
                    {
                        files.AddRange(SearchFiles(localMonitoredFolder.FullName, fileSearchPattern, SearchOption.AllDirectories));
                    }
                }
                else
                {
                    var searchOption = monitoredFolder.UseSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                    files.AddRange(SearchFiles(path, fileSearchPattern, searchOption));
                }
            }

            return files;
        }

        /// <summary>
        /// Treats the last path segment as a directory name pattern under its parent. For example,
        /// "D:\logs\run*" lists the folders in "D:\logs" whose names match "run*". Any exception
        /// yields an empty or partial list.
        /// </summary>
        private List<DirectoryInfo> SearchDirectories(string directoryPath)
        {
            var directories = new List<DirectoryInfo>();

            try
            {
                var parentDirectory = Directory.GetParent(directoryPath);
                var searchPattern = Path.GetFileName(directoryPath);

                var directory = new DirectoryInfo(parentDirectory.FullName);

                if (!directory.Exists)
                    return directories;

                var directoryEnumerable = directory.GetDirectories(searchPattern, SearchOption.TopDirectoryOnly);

                directories.AddRange(directoryEnumerable.ToList());
            }
            catch (Exception)
            {
            }

            return directories;
        }

        /// <summary>
        /// Lists matching files under one directory and applies the extension filter. A missing
        /// directory gives an empty list, and an exception during enumeration keeps only what was
        /// added before it.
        /// </summary>
        private List<FileInfo> SearchFiles(string filePath, string fileSearchPattern, SearchOption searchOption)
        {
            var files = new List<FileInfo>();

            try
            {
                var directory = new DirectoryInfo(filePath);

                if (!directory.Exists)
                    return files;

                // EnumerateFiles is lazy, so access errors during the walk surface inside ToList
                // and end up in the catch.
                var fileEnumerable = directory.EnumerateFiles(fileSearchPattern, searchOption);

                fileEnumerable = FilterFileExtension(fileEnumerable, m_settings.FileExtension);
                files.AddRange(fileEnumerable.ToList());
            }
            catch (Exception)
            {
            }

            return files;
        }

        /// <summary>
        /// Static folders use their fixed text and dynamic folders use the channel's latest text;
        /// any other mode gives an empty path, which the caller skips.
        /// </summary>
        private string GetMonitoredFolderPath(MonitoredFolder folder)
        {
            switch (folder.Mode)
            {
                case MonitoredFolderMode.Static:
                    return GetStaticPath(folder);
                case MonitoredFolderMode.Dynamic:
                    return GetDynamicPath(folder);
                default:
                    return string.Empty;
            }
        }

        private string GetStaticPath(MonitoredFolder folder)
        {
            return folder.Directory.DefaultText;
        }

        /// <summary>
        /// Finds the subscribed channel whose ID matches the folder and returns its text value at
        /// long.MaxValue. Only text channels are used here; otherwise the result is empty.
        /// </summary>
        private string GetDynamicPath(MonitoredFolder folder)
        {
            foreach (var channelInfo in m_channels)
            {
                if (channelInfo.Channel is null || channelInfo.Channel.IdString != folder.Directory.ChannelId)
                {
                    continue;
                }

                if (channelInfo is ITextChannelInfo tc && tc.IsTextChannel)
                {
                    var textData = tc.GetTextData();

                    if (textData != null)
                    {
                        return textData.GetValue(long.MaxValue) ?? string.Empty;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Keeps files whose extension contains the chosen suffix; the extension includes its dot,
        /// so ".csv" matches Csv. All, or a value not listed, returns the files unfiltered.
        /// </summary>
        private IEnumerable<FileInfo> FilterFileExtension(IEnumerable<FileInfo> files, FileExtension extension)
        {
            if (extension == FileExtension.All)
            {
                return files;
            }

            string fileExtension = null;
            switch (extension)
            {
                case FileExtension.Dat:
                    fileExtension = "dat";
                    break;
                case FileExtension.Txt:
                    fileExtension = "txt";
                    break;
                case FileExtension.Csv:
                    fileExtension = "csv";
                    break;
            }

            if (fileExtension == null)
            {
                return files;
            }

            files = files.Where(file => file.Extension.Contains(fileExtension));

            return files;
        }

        /// <summary>
        /// Replaces each placeholder token in the criteria with its static text or current channel
        /// value, in list order. For example, "run_{id}" with a static "{id}" of "42" gives
        /// "run_42". An unknown mode removes the token.
        /// </summary>
        private string ParseFilterCriteria(string criteria, List<PlaceholderItem> placeholders)
        {
            foreach (var placeholder in placeholders)
            {
                string replacement = string.Empty;
                switch (placeholder.Mode)
                {
                    case PlaceholderMode.Static:
                        replacement = GetStaticPlaceholderValue(placeholder);
                        break;
                    case PlaceholderMode.Dynamic:
                        replacement = GetDynamicPlaceholderValue(placeholder);
                        break;
                    default:
                        break;
                }

                criteria = criteria.Replace(placeholder.Placeholder, replacement);
            }

            return criteria;
        }

        private string GetStaticPlaceholderValue(PlaceholderItem placeholder)
        {
            return placeholder.Value.DefaultText;
        }

        /// <summary>
        /// Text channels give their text value at long.MaxValue. Other channels give the sample one
        /// timebase step before the end of the available range, formatted in the current culture. A
        /// NaN sample moves on to the next matching channel, and with no usable value the token is
        /// removed.
        /// </summary>
        private string GetDynamicPlaceholderValue(PlaceholderItem placeholder)
        {
            foreach (var channelInfo in m_channels)
            {
                if (channelInfo.Channel is null || channelInfo.Channel.IdString != placeholder.Value.ChannelId)
                {
                    continue;
                }

                if (channelInfo is ITextChannelInfo tc)
                {
                    if (tc.IsTextChannel)
                    {
                        var textData = tc.GetTextData();
                        if (textData != null)
                        {
                            return textData.GetValue(long.MaxValue) ?? string.Empty;
                        }
                    }
                }
                else
                {
                    var data = channelInfo.Data;
                    if (data is null) continue;

                    var lastPoint = data.AvailableTimeRange.End - data.TimebaseL;
                    var doubleValue = data.GetDouble(lastPoint);
                    if (!double.IsNaN(doubleValue))
                    {
                        return doubleValue.ToString(CultureInfo.CurrentCulture);
                    }
                }
            }

            return string.Empty;
        }
        #endregion
    }
}
