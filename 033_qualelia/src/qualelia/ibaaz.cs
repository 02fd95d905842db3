/*
 * Keeps the list of layouts shown on one client instance, tracks which one is selected, and reads
 * and writes them all as one XML file with a Layouts root. Load, Replace, Combine and the
 * SelectedLayout setter each keep the channel subscriptions on the instance's DriverInterface in
 * step: they collect the references in use, make the change, subscribe the new references and only
 * then unsubscribe the old ones. The selected layout is stored with SaveToMemory before its
 * references are read or the file is written. A channel set through SelectedLayoutSignalId can
 * switch layouts: CheckAdvanceAndChange reads its value and asks the instance to select that
 * layout number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using qualelia.Client;
using qualelia.Client.Data;
using qualelia.Utility;
using qualelia.Logging;
using qualelia.Client.View;
using qualelia.Plugins;
using qualelia.Processing;
using qualelia.Client.View.Tabs;
using qualelia.Client.View.Display.Charts;

namespace qualelia
{
    public partial class qualeliaLayoutCollection
    {
        private List<qualeliaLayout> layouts; //list of layouts
        private qualeliaLayout selectedLayout; //the selected layout
        /// <summary>
        /// Index into layouts, -1 when none; after Load it holds the number read from the file, and
        /// CurrentSelectedLayout clamps it into range before use, so until then it may be out of
        /// range or differ from selectedLayout.
        /// </summary>
        private int selectedLayoutNr; //selected layout number => can be not the selected layout! => only used to load from file
        /// <summary>
        /// SignalId.Unassigned turns layout switching by channel off; while it is assigned, its id
        /// is appended to every reference list built in this class.
        /// </summary>
        private SignalId selectedLayoutSignalId; //signal id for the layout number channel
        /// <summary>
        /// Driver info for selectedLayoutSignalId; CheckAdvanceAndChange reads values through it
        /// and does nothing while it is null.
        /// </summary>
        private IChannelInfo2 selectedLayoutChannel; //channel info for the layout number channel
        private Chart3.DisplayStyle displayStyle; //display style
        private ClientInstanceControl cytaRioInstance; //instance on which these layouts are shown
        private int logicChannelWidth; //combobox width on logic sheet
        /// <summary>
        /// -1 means no startup layout; when set, Save writes it in place of the selected number.
        /// </summary>
        private int startupLayoutNr; //layout that should be loaded on startup
        /// <summary>
        /// Set by Load from the Version attribute, 0 when that is missing or not an integer; Save
        /// always writes 7.
        /// </summary>
        private int layoutfileversion; //version of the layout file
        private FixedSizeSettings fixedSizeSettings; //fixed size settings
        /// <summary>
        /// Last layout number taken from the layout number channel, so CheckAdvanceAndChange reacts
        /// only when that value changes, not on every advance.
        /// </summary>
        private int previousAdvance;
        #region constructor
        /// <summary>
        /// Clone passes null for instance; AddReferences and the SelectedLayoutSignalId setter
        /// check for that case.
        /// </summary>
        public qualeliaLayoutCollection(ClientInstanceControl instance)
        {
            this.layouts = new List<qualeliaLayout>();
            this.selectedLayout = null;
            this.selectedLayoutNr = -1;
            this.selectedLayoutSignalId = SignalId.Unassigned;
            this.selectedLayoutChannel = null;
            this.displayStyle = Chart3.DisplayStyle.Default;
            this.cytaRioInstance = instance;
            // Lies inside the 25..2000 range that LayoutComboboxWidth enforces.
            this.logicChannelWidth = 121; //default value
            this.startupLayoutNr = -1;
            this.layoutfileversion = 7;
            this.fixedSizeSettings = new FixedSizeSettings();
        }
        #endregion

        #region public methods
        /// <summary>
        /// Add an empty layout with name "layout 1"...
        /// </summary>
        /// <returns>The added layout</returns>
        public qualeliaLayout AddLayout()
        {
            // Picks the lowest free "layout N", e.g. with "layout 1" and "layout 3" present the
            // new layout is "layout 2".
            string name = findUniqueTabName();
            qualeliaLayout layout = new qualeliaLayout(name);
            this.layouts.Add(layout);

            //add any reference if needed
            if (selectedLayout != null)
            {
                // When a layout is already selected, every channel name from AllLocalChannels is
                // passed to AddReferences; with no selection this step is skipped.
                string[] refs = cytaRioInstance.Instance.AllLocalChannels();
                cytaRioInstance.DriverInterface.AddReferences(refs);
            }
            return layout;
        }

        /// <summary>
        /// Add an empty layout with given name
        /// </summary>
        /// <param name="name">Way to recognize the layout</param>
        /// <param name="comboBoxHeight">Height of the layout select combobox</param>
        /// <returns>The added layout</returns>
        public qualeliaLayout AddLayout(string name, int comboBoxHeight)
        {
            // The generated "layout N" name is passed first and the given name second; unlike
            // AddLayout() no references are added here.
            string realName = findUniqueTabName();
            qualeliaLayout layout = new qualeliaLayout(realName, name, comboBoxHeight);
            layout.SetComboboxNameSize();
            this.layouts.Add(layout);
            return layout;
        }

        /// <summary>
        /// The flag named unique is true when the candidate is already taken, so the loop stops on
        /// the first "layout N", counting from 1, that no layout has; with no layouts it returns
        /// "layout 1".
        /// </summary>
        private string findUniqueTabName()
        {
            string name = "layout ";
            string result;
            bool unique;
            int counter = 1;
            do
            {
                unique = false;
                result = name + counter.ToString();
                foreach (qualeliaLayout l in this.layouts)
                {
                    if (l.Name == result)
                    {
                        unique = true;
                        break;
                    }
                }
                ++counter;
            }
            while (unique);
            return result;
        }

        /// <summary>
        /// The selected layout is stored to memory first so its current state is part of what each
        /// layout.Save writes; a missing directory is created.
        /// </summary>
        public void Save(string pathname)
        {
            if (selectedLayout != null)
                selectedLayout.SaveToMemory(this.cytaRioInstance);

            //write the file
            string directory = System.IO.Path.GetDirectoryName(pathname);
            if (!System.IO.Directory.Exists(directory))
                System.IO.Directory.CreateDirectory(directory);

            // This constructor creates the file, overwriting an existing one at pathname.
            XmlTextWriter writer = new XmlTextWriter(pathname, System.Text.Encoding.UTF8);
            writer.Formatting = Formatting.Indented;
            writer.Indentation = 2;
            writer.WriteStartDocument();

            // LAYOUTS
            writer.WriteStartElement("Layouts");
            // Load parses this attribute into layoutfileversion.
            writer.WriteAttributeString("Version", "7");

            foreach (qualeliaLayout layout in this.layouts)
            {
                layout.Save(writer, this.cytaRioInstance);
            }

            //Selected layout
            writer.WriteRaw("\r\n");
            // Load checks for the trailing elements by name one after another in this order. A set
            // startup layout replaces the current selection here, e.g. startupLayoutNr 2 with
            // selection 0 writes 2.
            writer.WriteElementString("SelectedLayout", startupLayoutNr == -1 ? selectedLayoutNr.ToString() : startupLayoutNr.ToString());
            writer.WriteElementString("DisplayStyle", ((int)displayStyle).ToString());
            fixedSizeSettings.Save(writer);
            FixedPrintScreen.Instance.Save(writer);
            // CompactNr is written here, and Load rebuilds the id from it as a UInt64.
            writer.WriteElementString("SelectedLayoutSignalId", selectedLayoutSignalId.CompactNr.ToString());
            writer.WriteElementString("LayoutComboWidth", logicChannelWidth.ToString());
            writer.WriteElementString("StartupLayout", this.startupLayoutNr.ToString());

            #region save backup
            // used backup files
            var сlientInstanceControl = cytaRioInstance?.Instance;
            if (сlientInstanceControl != null)
            {
                writer.WriteStartElement("BackupStorage");
                // The SortedSet drops duplicate Guids and hands SaveBackups the layout Guids in
                // sorted order.
                var files = new SortedSet<Guid>(layouts.Select(l => l.Guid));
                сlientInstanceControl.SaveBackups(writer, files);
                writer.WriteEndElement();
            }

            // User StringDictionary
            if (cytaRioInstance?.Instance?.GetService(typeof(IUserStringDictionary)) is UserStringDictionary provider)
            {
                // Written only when the service is a UserStringDictionary; Load skips the element
                // in the opposite case.
                writer.WriteStartElement("UserStringDictionary");
                provider.Save(writer);
                writer.WriteEndElement();
            }
            #endregion

            //layout
            writer.WriteEndElement();

            writer.WriteEndDocument();
            writer.Close();
        }

        /// <summary>
        /// Remove all layouts
        /// </summary>
        /// <param name="removeReferences">Unsubscribe the channels of the layouts</param>
        /// <param name="clearUserStrings">Clear the user string dictionary</param>
        public void Clear(bool removeReferences, bool clearUserStrings)
        {
            // Stores the selected layout before its references are read and before the list is
            // emptied.
            if (selectedLayout != null)
                selectedLayout.SaveToMemory(this.cytaRioInstance);

            if (removeReferences)
            {
                // Covers every layout's channels plus the layout number channel.
                string[] oldreferences = GetAllReferences();
                if (oldreferences.Length != 0)
                    cytaRioInstance.DriverInterface.RemoveReferences(oldreferences);
            }

            if (clearUserStrings)
            {
                UserStringDictionary provider = cytaRioInstance?.Instance?.GetService(typeof(IUserStringDictionary)) as UserStringDictionary;
                if (provider != null)
                    provider.ClearAll();
            }

            // selectedLayoutSignalId, logicChannelWidth and fixedSizeSettings are not reset here.
            this.layouts.Clear();
            this.selectedLayout = null;
            this.selectedLayoutNr = -1;
            this.selectedLayoutChannel = null;
            this.displayStyle = Chart3.DisplayStyle.Default;
            this.startupLayoutNr = -1;
        }

        /// <summary>
        /// Get the channels used by all layouts
        /// </summary>
        /// <returns>The channel ids</returns>
        public string[] GetAllReferences()
        {
            if (selectedLayout != null)
                selectedLayout.SaveToMemory(this.cytaRioInstance);

            List<string> references = new List<string>();
            foreach (qualeliaLayout layout in this.layouts)
            {
                // The second argument tells each layout whether it is the selected one.
                layout.GetReferences(references, layout == selectedLayout);
            }

            // The layout number channel goes last.
            if (selectedLayoutSignalId != SignalId.Unassigned)
                references.Add(selectedLayoutSignalId.ToString());

            return references.ToArray();
        }

        /// <summary>
        /// Load a layout file
        /// </summary>
        /// <param name="pathname">file pathname</param>
        public void Load(string pathname, PluginManager _pluginManager)
        {
            // Captured before Clear so these old references can be unsubscribed in the finally
            // block, which runs on every path, including the empty-pathname return and exceptions;
            // Clear(false, true) empties layouts and user strings but leaves channels subscribed
            // until then.
            string[] newreferences = this.GetAllReferences();
            this.Clear(false, true);
            System.IO.Stream s = null;
            XmlTextReader reader1 = null;
            try
            {
                // A null or empty pathname leaves one new empty layout, selected by number 0, with
                // version 7.
                if (pathname == null || pathname == "") //empty the collection of layouts
                {
                    this.AddLayout();
                    selectedLayoutNr = 0;
                    this.layoutfileversion = 7;
                    return;
                }
                s = System.IO.File.Open(pathname,
                    System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                reader1 = new XmlTextReader(s);
                // With no resolver the reader does not fetch external resources such as a DTD.
                reader1.XmlResolver = null;
                reader1.WhitespaceHandling = WhitespaceHandling.None;
                reader1.MoveToContent(); //move past the XML declaration

                //we expect a layouts node
                if (reader1.Name != "Layouts")
                {
                    throw new System.ArgumentException("Expected Layouts node");
                }

                // E.g. Version="7" gives 7, a missing or "abc" value gives 0.
                string version = reader1.GetAttribute("Version");
                if (version == null || !Int32.TryParse(version, out layoutfileversion))
                    layoutfileversion = 0;

                // Steps from the Layouts start tag to its first child, where layout.Load takes
                // over.
                reader1.Read();

                List<string> newRefs = new List<string>();
                try //load the layouts
                {
                    // Layouts are added while layout.Load returns true, with a new object after
                    // each success; an exception ends the loop and is only logged, so layouts read
                    // so far are kept and the trailing elements are read from wherever the reader
                    // stopped.
                    qualeliaLayout layout = new qualeliaLayout("temp");
                    while (layout.Load(reader1, newRefs, true, _pluginManager))
                    {
                        layouts.Add(layout);
                        layout = new qualeliaLayout("temp");
                    }
                }
                catch (Exception exp)
                {
                    qualeliaLogger.Log(exp);
                }

                //selected layout
                if (reader1.Name == "SelectedLayout")
                    this.selectedLayoutNr = Int32.Parse(reader1.ReadElementString("SelectedLayout"));
                else
                    this.selectedLayoutNr = 0;

                // Each optional element is read only if the reader sits on it; ReadElementString
                // also moves past it to the next one.
                if (reader1.Name == "DisplayStyle")
                    displayStyle = (Chart3.DisplayStyle)Int32.Parse(reader1.ReadElementString("DisplayStyle"));

                if (reader1.Name == "FixedSizeSettings")
                {
                    XmlDocument doc = new XmlDocument();
                    // ReadOuterXml copies the element into its own document and advances the
                    // reader past it.
                    doc.LoadXml(reader1.ReadOuterXml());
                    fixedSizeSettings.Load(doc);
                }

                if (reader1.Name == "PrinterSettings")
                {
                    var doc = new XmlDocument();
                    // ReadNode also advances the reader past the PrinterSettings element.
                    FixedPrintScreen.Instance.Load(doc.ReadNode(reader1));
                }

                if (reader1.Name == "SelectedLayoutSignalId")
                    this.selectedLayoutSignalId = new SignalId(UInt64.Parse(reader1.ReadElementString("SelectedLayoutSignalId")));
                else
                    this.selectedLayoutSignalId = SignalId.Unassigned;

                if (reader1.Name == "LayoutComboWidth")
                {
                    // Set through the property so the width is clamped to 25..2000.
                    this.LayoutComboboxWidth = Int32.Parse(reader1.ReadElementString("LayoutComboWidth"));
                }

                if (reader1.Name == "StartupLayout")
                {
                    this.startupLayoutNr = Int32.Parse(reader1.ReadElementString("StartupLayout"));
                }

                if (reader1.Name == "BackupStorage")
                {
                    var clientInstanceControl = cytaRioInstance.Instance;
                    // The instance receives the reader itself and reads the BackupStorage element
                    // from it.
                    clientInstanceControl.LoadBackupsLazy(reader1);
                }

                if (reader1.Name == "UserStringDictionary")
                {
                    if (cytaRioInstance.Instance.GetService(typeof(IUserStringDictionary)) is UserStringDictionary provider)
                    {
                        provider.Load(reader1);
                    }
                    else
                    {
                        // Skip moves past the whole element when no UserStringDictionary service
                        // exists.
                        reader1.Skip();
                    }
                }

                // Closed here so the file is released before subscribing; the finally block closes
                // them again.
                reader1.Close();
                s.Close();
                // Subscribes the channels of all loaded layouts plus the layout number channel.
                AddReferences(newRefs);
            }
            finally
            {
                if (reader1 != null)
                    reader1.Close();
                if (s != null)
                    s.Close();
                // The previous layouts' channels are removed only after the new ones were added
                // above.
                if (newreferences.Length != 0)
                    cytaRioInstance.DriverInterface.RemoveReferences(newreferences);
            }
        }

        /// <summary>
        /// Takes over other's layouts and settings: the layout objects are moved, not cloned, and
        /// other's list is emptied. The old references are removed in finally, after the new ones
        /// are subscribed.
        /// </summary>
        public void Replace(qualeliaLayoutCollection other)
        {
            string[] oldreferences = this.GetAllReferences();
            this.Clear(false, false);
            try
            {
                this.displayStyle = other.displayStyle;
                // Clamps other's number into its layout range, e.g. 7 with 3 layouts gives 2, -1
                // gives 0, and with no layouts the result is 0.
                this.selectedLayoutNr = Math.Max(0, Math.Min(other.layouts.Count - 1, other.selectedLayoutNr));
                this.selectedLayoutSignalId = other.selectedLayoutSignalId;
                this.logicChannelWidth = other.logicChannelWidth;
                this.startupLayoutNr = other.startupLayoutNr;
                List<string> newreferences = new List<string>();
                foreach (qualeliaLayout layout in other.layouts)
                {
                    this.layouts.Add(layout);
                    layout.GetReferences(newreferences, layout == selectedLayout);
                }
                other.layouts.Clear();
                AddReferences(newreferences);
            }
            finally
            {
                if (oldreferences.Length != 0)
                    cytaRioInstance.DriverInterface.RemoveReferences(oldreferences);
            }
        }

        /// <summary>
        /// Load a layout file
        /// </summary>
        /// <param name="pathname">Layout file</param>
        /// <param name="_pluginManager">The object that will manage custom objects</param>
        /// <returns>Whether layouts were added</returns>
        public bool Combine(string pathname, PluginManager _pluginManager)
        {
            // Merges a file's layouts into this collection, asking the user for each name that
            // already exists, and returns true when at least one layout was added. Imported Guids
            // that should point at existing layouts are collected and rewritten in all layouts
            // afterwards.
            Guid nameOfEmptyLayout = Guid.Empty;

            if (pathname == null || pathname == "")
            {
                return false;
            }
            System.IO.Stream s = System.IO.File.Open(pathname,
                System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            XmlTextReader reader1 = new XmlTextReader(s);
            reader1.XmlResolver = null;
            reader1.WhitespaceHandling = WhitespaceHandling.None;
            reader1.MoveToContent(); //move past the XML declaration

            //we expect a layouts node
            if (reader1.Name != "Layouts")
            {
                reader1.Close();
                s.Close();
                throw new System.ArgumentException("Expected Layouts node");
            }
            reader1.Read();
            // Exceptions inside the main loop are logged by the catch below, so the file is still
            // closed and references still updated.
            bool needToSave = false;
            nameOfEmptyLayout = Guid.Empty;
            List<string> refsDeleted = new List<string>();
            List<string> refsNew = new List<string>();
            Dictionary<Guid, Guid> guidsToReplace = new Dictionary<Guid, Guid>();
            try
            {
                while (reader1.Name == "Layout")
                {
                    Guid replacedLayoutGuid = Guid.Empty;
                    string layoutName = reader1.GetAttribute("Name");
                    // A missing or empty Name attribute makes getLayoutsbyName return every
                    // layout, so the multiple-duplicates dialog is shown whenever any layout
                    // exists.
                    var existingLayouts = getLayoutsbyName(layoutName);
                    if (existingLayouts != null && existingLayouts.Length > 0)
                    {
                        var layout = existingLayouts[0];
                        int result;
                        if (existingLayouts.Length == 1)
                            result = qualelia.View.Utility.TaskDialog.cTaskDialog.ShowCommandBox(null,
                                StringManager.GetString("Menu.ImportLayouts"),
                                StringManager.GetString("DuplicateLayoutsMain", layoutName), "",
                                StringManager.GetString("DuplicateLayoutsOptions"), false);
                        else
                            result = qualelia.View.Utility.TaskDialog.cTaskDialog.ShowCommandBox(null,
                                StringManager.GetString("Menu.ImportLayouts"),
                                StringManager.GetString("DuplicateMultipleLayoutsMain", layoutName), "",
                                StringManager.GetString("DuplicateMultipleLayoutsOptions"), false);
                        // Index of the chosen command: 0 skips the imported layout, 1 imports it
                        // under a suffixed name, 2 replaces the existing layout; any other result
                        // imports it under the same name.
                        switch (result)
                        {
                            case 0: //not imported
                                // The skipped layout's Guid is mapped to the kept layout's Guid so
                                // references to it in other layouts point at the kept one; the
                                // first mapping for a Guid wins.
                                string guid = reader1.GetAttribute("Guid");
                                Guid gd;
                                if (Guid.TryParse(guid, out gd))
                                {
                                    if (!guidsToReplace.ContainsKey(gd))
                                        guidsToReplace.Add(gd, layout.Guid);
                                }
                                // Moves to the next Layout sibling so the while condition sees it.
                                reader1.ReadToNextSibling("Layout");
                                continue;
                            case 1: //to be imported
                                // Takes the first free suffix, e.g. "Main" with "Main_1" present
                                // becomes "Main_2".
                                int counter = 1;
                                while (GetLayoutByName(layoutName + "_" + counter.ToString()) != null)
                                    ++counter;
                                layoutName += "_" + counter.ToString();

                                break;
                            case 2: //to be replaced
                                // Replacing the selected layout removes it, queues all local
                                // channels for removal and remembers its Guid so the layout with
                                // that Guid is selected at the end.
                                if (layout == selectedLayout)
                                {
                                    //get all local signals
                                    layouts.Remove(selectedLayout);
                                    refsDeleted.AddRange(cytaRioInstance.Instance.AllLocalChannels());
                                    selectedLayout = null;
                                    nameOfEmptyLayout = layout.Guid;
                                }
                                else
                                {
                                    //get all local signals
                                    layout.GetReferences(refsDeleted, false);
                                    layouts.Remove(layout);
                                }
                                // The new layout is created with the replaced layout's Guid, and
                                // the imported Guid is mapped to it.
                                replacedLayoutGuid = layout.Guid;
                                string g = reader1.GetAttribute("Guid");
                                Guid gd1;
                                if (Guid.TryParse(g, out gd1))
                                {
                                    if (!guidsToReplace.ContainsKey(gd1))
                                        guidsToReplace.Add(gd1, replacedLayoutGuid);
                                }
                                break;
                        }
                    }

                    qualeliaLayout newlayout = new qualeliaLayout(layoutName, replacedLayoutGuid);
                    // The third argument is true only when no layout is being replaced.
                    if (newlayout.Load(reader1, refsNew, replacedLayoutGuid == Guid.Empty, _pluginManager))
                    {
                        newlayout.SetComboboxNameSize();
                        newlayout.Name = layoutName;
                        needToSave = true;
                        layouts.Add(newlayout);
                    }
                }

                // Every mapped Guid is rewritten in the text of all layouts, including ones loaded
                // before this file.
                foreach (KeyValuePair<Guid,Guid> pair in guidsToReplace)
                {
                    foreach(qualeliaLayout layout in layouts)
                        layout.replaceString(pair.Key.ToString(), pair.Value.ToString());

                }

                // When the selected layout's XML mentions a remapped Guid, it is marked for
                // UpdateLayout at the end.
                foreach(Guid originalGuid in guidsToReplace.Values)
                {
                    if (selectedLayout != null && selectedLayout.XmlData.Contains(originalGuid.ToString()))
                    {
                        nameOfEmptyLayout = selectedLayout.Guid;
                        break;
                    }
                }
            }
            catch (Exception exp)
            {
                qualeliaLogger.Log(exp);
            }

            reader1.Close();
            s.Close();

            // New channels are subscribed before the replaced ones are unsubscribed.
            if (refsNew.Count > 0)
                cytaRioInstance.DriverInterface.AddReferences(refsNew.ToArray());

            if (refsDeleted.Count > 0)
                cytaRioInstance.DriverInterface.RemoveReferences(refsDeleted.ToArray());

            if (nameOfEmptyLayout != Guid.Empty)
            {
                // Find returns null when no layout has that Guid, leaving nothing selected.
                selectedLayout = layouts.Find(layout => layout.Guid == nameOfEmptyLayout);
                if (selectedLayout != null)
                    selectedLayout.UpdateLayout(cytaRioInstance);
            }

            return needToSave;
        }

        #endregion

        #region public properties
        /// <summary>
        /// List of layouts
        /// </summary>
        public List<qualeliaLayout> Layouts
        {
            get { return this.layouts; }
        }

        /// <summary>
        /// Gets or sets the selected layout.
        /// </summary>
        public qualeliaLayout SelectedLayout
        {
            get { return this.selectedLayout; }
            set
            {
                if (selectedLayout == value)
                    return;

                List<string> removedSignals = null;

                if (selectedLayout != null)
                {
                    selectedLayout.SaveToMemory(this.cytaRioInstance);
                    // A layout that subscribes only while visible has its references collected
                    // before the switch so they can be removed afterwards.
                    if (selectedLayout.OnlyAddSigRefWhenVisible)
                    {
                        removedSignals = new List<string>();
                        selectedLayout.GetReferences(removedSignals, true);
                    }
                }

                selectedLayout = value;

                //add the channels again
                if (selectedLayout.OnlyAddSigRefWhenVisible)
                {
                    List<string> newRefs = new List<string>();
                    selectedLayout.GetReferences(newRefs, true);
                    cytaRioInstance.DriverInterface.AddReferences(newRefs.ToArray());
                }

                // UpdateLayout runs after the new channels are subscribed; the old layout's
                // channels are removed only at the end.
                selectedLayout.UpdateLayout(this.cytaRioInstance);
                // IndexOf gives -1 when value is not in the list.
                selectedLayoutNr = layouts.IndexOf(selectedLayout);

                if (removedSignals != null && removedSignals.Count > 0)
                    cytaRioInstance.DriverInterface.RemoveReferences(removedSignals.ToArray());
            }
        }

        /// <summary>
        /// Gets or sets the number of the selected layout
        /// </summary>
        public int SelectedLayoutNr
        {
            get { return this.selectedLayoutNr; }
            set { this.selectedLayoutNr = value; }
        }

        /// <summary>
        /// Clamps selectedLayoutNr and writes it back, e.g. 5 with 3 layouts becomes 2 and -1
        /// becomes 0; null when there are no layouts.
        /// </summary>
        public qualeliaLayout CurrentSelectedLayout()
        {
            if (layouts.Count == 0)
                return null;

            selectedLayoutNr = Math.Max(0, Math.Min(selectedLayoutNr, layouts.Count - 1));
            return layouts[selectedLayoutNr];
        }

        /// <summary>
        /// Returns the first layout whose name matches exactly, with case, or null.
        /// </summary>
        public qualeliaLayout GetLayoutByName(string name)
        {
            foreach (qualeliaLayout l in this.layouts)
            {
                if (l.Name == name)
                    return l;
            }
            return null;
        }

        /// <summary>
        /// A null or empty name matches all layouts.
        /// </summary>
        private qualeliaLayout[] getLayoutsbyName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return layouts.ToArray();

            var layoutList = new List<qualeliaLayout>();
            foreach (var l in layouts)
            {
                if (l.Name == name)
                    layoutList.Add(l);
            }

            return layoutList.ToArray();
        }

        /// <summary>
        /// After change in layout => fix the layout 
        /// </summary>
        public void LayoutChanged()
        {
            // Stores and then refreshes the selected layout; nothing happens when none is
            // selected.
            if (selectedLayout != null)
                selectedLayout.SaveToMemory(this.cytaRioInstance);
            if (selectedLayout != null)
                selectedLayout.UpdateLayout(this.cytaRioInstance);
        }

        /// <summary>
        /// True as soon as any one layout reports Disposed; false for an empty list.
        /// </summary>
        public bool AllLayoutDisposed
        {
            get
            {
                foreach (qualeliaLayout l in layouts)
                {
                    if (l.Disposed)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Get or set the display style
        /// </summary>
        public Chart3.DisplayStyle DisplayStyle
        {
            get { return displayStyle; }
            set { displayStyle = value; }
        }

        /// <summary>
        /// Get or set the logic sheet combobox width (convert if needed)
        /// </summary>
        public int LayoutComboboxWidth
        {
            get { return logicChannelWidth; }
            // E.g. 10 becomes 25 and 3000 becomes 2000.
            set { logicChannelWidth = Math.Max(25, Math.Min(2000, value)); }  //arbitrary value
        }

        /// <summary>
        /// set or get the layout that should be loaded on startup
        /// -1 = none
        /// </summary>
        public int StartupLayoutNr
        {
            get { return this.startupLayoutNr; }
            set { this.startupLayoutNr = value; }
        }

        /// <summary>
        /// channel for the layout number selection
        /// </summary>
        public SignalId SelectedLayoutSignalId
        {
            get { return this.selectedLayoutSignalId; }
            set
            {
                if (this.selectedLayoutSignalId == value)
                    return;

                // The old channel is unsubscribed by its id before the new one is subscribed.
                if ((this.cytaRioInstance != null) && (this.selectedLayoutChannel != null)) //unsubscribe the previous subscription
                {
                    this.cytaRioInstance.DriverInterface.RemoveReferences(new string[] { this.selectedLayoutChannel.Id });
                    this.selectedLayoutChannel = null;
                }
                this.selectedLayoutSignalId = value;
                // Seeding previousAdvance with the current number means a channel value equal to
                // the current layout does not trigger a switch.
                this.previousAdvance = selectedLayoutNr;
                //subscribe 
                if (this.cytaRioInstance != null)
                    if (selectedLayoutSignalId != SignalId.Unassigned)
                    {
                        IChannelInfo2[] infos;
                        // The first returned info is kept for CheckAdvanceAndChange; when none
                        // comes back, selectedLayoutChannel stays null and switching by channel
                        // stays idle.
                        this.cytaRioInstance.DriverInterface.AddReferencesEx(new string[] { this.selectedLayoutSignalId.ToString() }, out infos);
                        if (infos != null && infos.Length > 0)
                            selectedLayoutChannel = infos[0];
                    }
            }
        }

        /// <summary>
        /// Doesn't unsubscribe the channels.
        /// </summary>
        /// <param name="list"></param>
        private void AddReferences(List<String> list)
        {
            // Changes the caller's list: the layout number channel goes last so its info is the
            // last entry, and that info is kept only when the driver returned one info per
            // requested id; otherwise selectedLayoutChannel is null.
            if (selectedLayoutSignalId != SignalId.Unassigned)
                list.Add(selectedLayoutSignalId.ToString());

            if (list.Count == 0 || cytaRioInstance == null) // no layout found nothing to subscribe to
                return;

            IChannelInfo2[] infos;
            cytaRioInstance.DriverInterface.AddReferencesEx(list.ToArray(), out infos);
            if ((selectedLayoutSignalId != SignalId.Unassigned)
                && (infos != null) && (infos.Length == list.Count))
            {
                selectedLayoutChannel = infos[infos.Length - 1];
            }
            else
            {
                selectedLayoutChannel = null;
            }

            // Restarts change detection from the current selection.
            this.previousAdvance = selectedLayoutNr;
        }

        /// <summary>
        /// See if the new layout has to be loaded
        /// </summary>
        /// <param name="advanceInfos">Info about all providers</param>
        /// <returns>True if this layout collection actually changed a layout.  When false the client doesn't need another check.</returns>
        public bool CheckAdvanceAndChange(AdvanceInfo[] advanceInfos)
        {
            // Reads the channel at the advance time of its provider, indexing advanceInfos by
            // ProviderId; NaN is ignored. The value is truncated and clamped, e.g. 2.7 with 5
            // layouts gives 2, 9 gives 4, and -1.5 gives 0. A switch happens only when that number
            // differs both from the last one seen and from the current selection.
            if ((selectedLayoutChannel == null) || (selectedLayoutChannel.Data == null))
                return false;

            AdvanceInfo info = advanceInfos[selectedLayoutChannel.ProviderId];

            float f = selectedLayoutChannel.Data.GetFloat(info.AdvanceTime);
            if (!float.IsNaN(f))
            {
                int i = Math.Max(0, Math.Min(layouts.Count - 1, (int)f));

                if (previousAdvance != i)
                {
                    previousAdvance = i;
                    if (i != selectedLayoutNr)
                    {
                        cytaRioInstance.SelectLayout(layouts[i]);
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region Backup
        /// <summary>
        /// Sums GetConnectionsCount over all layouts except the selected one.
        /// </summary>
        public int ConnectionsCount()
        {
            int ret = 0;
            foreach (var layout in layouts)
            {
                if (layout == selectedLayout)
                    continue;

                ret += layout.GetConnectionsCount();
            }

            return ret;
        }

        /// <summary>
        /// Copies the settings and clones each layout into a collection with no instance;
        /// selectedLayout, layoutfileversion and fixedSizeSettings are not copied, so the clone has
        /// no selected layout, version 7 and a new FixedSizeSettings.
        /// </summary>
        public qualeliaLayoutCollection Clone()
        {
            var result = new qualeliaLayoutCollection(null)
            {
                selectedLayoutSignalId = selectedLayoutSignalId,
                selectedLayoutNr = selectedLayoutNr,
                displayStyle = displayStyle,
                logicChannelWidth = logicChannelWidth,
                startupLayoutNr = startupLayoutNr
            };

            foreach (var layout in layouts)
            {
                result.layouts.Add(layout.Clone());
            }

            return result;
        }

        public int Version
        {
            get { return layoutfileversion; }
        }

        public FixedSizeSettings FixedSizeSettings
        {
            get { return fixedSizeSettings; }
        }
        #endregion
    }

    #region exceptions
    /// <summary>
    /// Exceptions happened at loading the configuration.
    /// </summary>
    public class qualeliaXmlConfigSerializationException : System.ApplicationException
    {
        /// <summary>
        /// Returned as Message; the reader overloads format line and column through StringManager,
        /// and the parameterless one leaves it empty.
        /// </summary>
        private string details;

        public qualeliaXmlConfigSerializationException()
        {
            this.details = String.Empty;
        }
        public qualeliaXmlConfigSerializationException(XmlTextReader reader)
        {
            this.details = StringManager.GetString("LineCol", reader.LineNumber, reader.LinePosition);
        }
        public qualeliaXmlConfigSerializationException(XmlTextReader reader, string desc, bool attrib)
        {
            // attrib picks the attribute-expected text, otherwise the node-expected text.
            if (attrib)
                this.details = StringManager.GetString("AttribExpected", reader.LineNumber, reader.LinePosition, desc);
            else
                this.details = StringManager.GetString("NodeExpected", reader.LineNumber, reader.LinePosition, desc);
        }

        /// <summary>
        /// message informing about the error made
        /// </summary>
        public override string Message
        {
            get
            {
                return this.details;
            }
        }
    }

    #endregion
}
