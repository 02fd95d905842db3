using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client;
using qualelia.Logging;
using qualelia.Utility;
using cytaRio.Shared.Gui.Data;

namespace qualelia.Data
{
    // -------------------------------------------------------------
    /// <summary>
    /// Class <c>qualeliaLayout</c>
    /// contains all the data for a layout
    /// </summary>
    public partial class qualeliaLayout
    {
        /// <summary>Version of the layout</summary>
        public static int VERSION = 4;
        
        private string name;
        private int version;
        private String xmldata;

        private Color background;
        private Color foreground;
        private bool changed;
        private Guid guid;

        private bool m_onlyAddSigRefWhenVisible;

        private bool m_requirementsNotMet;

        /// <summary>
        /// Create a new empty layout
        /// </summary>
        /// <param name="name">Name of the layout</param>
        /// <param name="guid">Guid to use for new layout</param>
        public qualeliaLayout(string name, Guid guid)
        {
            this.name = name;
            xmldata = "";
            this.background = SystemColors.Window;
            this.foreground = SystemColors.WindowText;
            this.changed = false;
            this.guid = guid;
            m_onlyAddSigRefWhenVisible = false;
        }

        /// <summary>
        /// Create a new empty layout
        /// </summary>
        /// <param name="name">Name of the layout</param>
        public qualeliaLayout(string name) : this(name, Guid.NewGuid())
        {
        }

        /// <summary>
        /// Create a new layout, copy the xml
        /// </summary>
        /// <param name="name">Name of the layout</param>
        /// <param name="xml">Xml data</param>
        /// <param name="version">Version of the xml</param>
        public qualeliaLayout(string name, string xml, int version)
        {
            this.name = name;
            this.xmldata = xml;
            this.version = version;
            this.background = SystemColors.Window;
            this.foreground = SystemColors.WindowText;
            this.changed = false;
            this.guid = Guid.NewGuid();
            m_onlyAddSigRefWhenVisible = false;
        }

        /// <summary>Name of layout</summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (name == value) return;
                name = value;
                changed = true;
            }
        }

        /// <summary>Background color</summary>
        public Color BackgroundColor
        {
            get
            {
                return background;
            }
            set
            {
                if (background == value) return;
                background = value;
                changed = true;
            }
        }

        /// <summary>Foreground color</summary>
        public Color ForegroundColor
        {
            get
            {
                return foreground;
            }
            set
            {
                if (foreground == value) return;
                foreground = value;
                changed = true;
            }
        }

        /// <summary>Xml data</summary>
        public string XmlData
        {
            get
            {
                return xmldata;
            }
            //no set, because you have to keep the version in step
        }

        /// <summary>Guid</summary>
        public System.Guid Guid
        {
            get
            {
                return guid;
            }
            //no set
        }

        /// <summary>Version</summary>
        internal int VersionNumber
        {
            get
            {
                return version;
            }
        }

        public bool OnlyAddSigRefWhenVisible
        {
            get => m_onlyAddSigRefWhenVisible;
            set
            {
                if (m_onlyAddSigRefWhenVisible == value) return;
                m_onlyAddSigRefWhenVisible = value;
                changed = true;
            }
        }

        public bool RequirementsNotMet => m_requirementsNotMet;

        /// <summary>
        /// Takes the state of the ClientInstanceControl and writes the appropriate xml data to an XmlTextWriter
        /// </summary>
        /// <param name="xw">Xml writer to use</param>
        /// <param name="client">The client instance control to use the state of</param>
        //user will check if xw is well formed
        public void WriteToXml(XmlTextWriter xw, ClientInstanceControl client)
        {
            //update the resulting xml string if necessary
            if (xmldata == "") UpdateXml(client);
            else if (changed) UpdateXmlHeader();
            xw.WriteRaw("\r\n");
            xw.WriteRaw(xmldata);
        }

        /// <summary>
        /// Saves the state of the ClientInstanceControl in the xmldata of this Layout
        /// </summary>
        /// <param name="client">The client instance control to use the state of</param>
        public void UpdateXml(ClientInstanceControl client)
        {
            if (client != null)
            {
                PdaClientApplication app = client.PdaApp;
                // Layout guid collection is opened before writing and closed with SaveLayoutGuids
                // after the writer is closed, so it covers everything SaveLayout emitted.
                app?.BeginUpdateLayoutGuids();
                // The buffer starts at the previous xml length, but at least 8192 characters, to
                // avoid regrowing for large layouts.
                StringBuilder sb = new StringBuilder(Math.Max(xmldata.Length, 8192));
                System.IO.StringWriter sr = new System.IO.StringWriter(sb);
                XmlTextWriter xw = new XmlTextWriter(sr);
                xw.Formatting = Formatting.Indented;
                SaveLayout(xw, client);
                xw.Close();
                app?.SaveLayoutGuids(guid);
                xmldata = sb.ToString();
            }
            // Version and changed are reset even without a client, so a null client leaves the old
            // xml labelled with the current VERSION.
            version = VERSION;
            changed = false;
        }

        /// <summary>
        /// Saves the state of this Layout to an XmlTextWriter
        /// </summary>
        /// <param name="xw">Xml writer to use</param>
        /// <param name="client">The client instance control to use the state of</param>
        protected void SaveLayout(XmlTextWriter xw, ClientInstanceControl client)
        {
            // UpdateLayout reads the children in exactly this order: toolbar, DockingConfig,
            // TabbedGroups, FloatPanel, WatchWindows. Changing the order here breaks loading.
            xw.WriteStartElement("Layout");
            xw.WriteAttributeString("Name", name);
            xw.WriteAttributeString("Version", XmlConvert.ToString(VERSION));
            xw.WriteAttributeString("BackgroundColor", background.ToArgb().ToString());
            xw.WriteAttributeString("ForegroundColor", foreground.ToArgb().ToString());
            xw.WriteAttributeString("Guid", guid.ToString());
            xw.WriteAttributeString("OnlyAddSignalRefWhenVisible", this.m_onlyAddSigRefWhenVisible ? "1" : "0");
            client.WriteToolbarToXml(xw);
            //add docking state
            client.Docking.SaveConfigToXml(xw);
            //add tabbed state
            client.Docking.SaveTabbedConfigToXml(xw);
            //add Float panel state
            client.Docking.SaveToXml(xw);
            //add Watch window state
            xw.WriteStartElement("WatchWindows");
            xw.WriteStartElement("View");
            xw.WriteAttributeString("Type", "WatchWindow");
            client.Docking.SaveToXml(xw);
            xw.WriteEndElement();
            xw.WriteEndElement();
            // Closes the Layout element opened at the start of this method.
            xw.WriteEndElement();
        }

        /// <summary>
        /// Updates the begin of the xml with the name and color
        /// </summary>
        public void UpdateXmlHeader()
        {
            // The flag is cleared before parsing, so if LoadXml throws the pending header change
            // is lost.
            changed = false;
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(xmldata);
            XmlNode xn = xd["Layout"];
            if (xn != null)
            {
                XmlHelper.WriteAttribute(xn, "Name", Name);
                XmlHelper.WriteAttribute(xn, "BackgroundColor", background.ToArgb().ToString());
                XmlHelper.WriteAttribute(xn, "ForegroundColor", foreground.ToArgb().ToString());
                XmlHelper.WriteAttribute(xn, "Guid", guid.ToString());
                // This overload receives a bool, while SaveLayout writes "1"/"0"; MakeFromStream
                // reads only "1" as true.
                XmlHelper.WriteAttribute(xn, "OnlyAddSignalRefWhenVisible", this.m_onlyAddSigRefWhenVisible);
            }
            xmldata = xd.OuterXml;
        }

        /// <summary>
        /// Replaces the string with another string in this layout
        /// </summary>
        /// <param name="s">string to replace</param>
        /// <param name="r">string to replace by</param>
        public void replaceString(string s, string r)
        {
            // Plain substring replacement over the whole xml, not only in attribute values; a key
            // that is part of a longer string is replaced there too.
            if (s == r) return;
            xmldata = xmldata.Replace(s, r);
        }

        /// <summary>
        /// Make a new layout from a stream
        /// </summary>
        /// <param name="xr">Xml reader to use</param>
        /// <param name="signalTech">Signals read from source (technostrings or friendly names if replace is true)</param>
        /// <param name="replaceGuids">If true, takes the guid stored in the stream</param>
        /// <param name="replaceSignals">Destination view that is used to replace technostrings</param>
        /// <returns>Is everything fine?</returns>
        public bool MakeFromStream(XmlTextReader xr, List<string> signalTech, bool replaceGuids, Qualelia.PDA.Views.View replaceSignals)
        {
            if (xr.Name != "Layout") return false;
            name = xr.GetAttribute("Name");

            //mark as changed if there is no guid attribute
            string attr_guid = xr.GetAttribute("Guid");
            if (attr_guid != null)
            {
                // An existing guid is kept unless replaceGuids is set; a missing attribute marks
                // the layout changed so the next write adds one through UpdateXmlHeader.
                if (replaceGuids) guid = new Guid(xr.GetAttribute("Guid"));
            }
            else
                changed = true;

            // Version decides how UpdateLayout parses the body, so it must match the stored xml;
            // XmlConvert throws when the attribute is absent or not an integer.
            version = XmlConvert.ToInt32(xr.GetAttribute("Version"));

            string attr_txt = xr.GetAttribute("BackgroundColor");
            if (attr_txt != null)
            {
                background = Color.FromArgb(XmlConvert.ToInt32(attr_txt));
            }
            attr_txt = xr.GetAttribute("ForegroundColor");
            if (attr_txt != null)
            {
                foreground = Color.FromArgb(XmlConvert.ToInt32(attr_txt));
            }
            attr_txt = xr.GetAttribute("OnlyAddSignalRefWhenVisible");
            if (attr_txt != null)
            {
                this.m_onlyAddSigRefWhenVisible = xr.GetAttribute("OnlyAddSignalRefWhenVisible") == "1";
            }
            // ReadOuterXml moves the reader past the Layout element, so every attribute must be
            // read before this call.
            xmldata = xr.ReadOuterXml();

            int count = signalTech.Count;
            // Signals appended past this count came from this layout; earlier entries belong to
            // the caller and are never rewritten or removed here.
            ReplaceResultSignals(signalTech, replaceSignals != null);
            m_requirementsNotMet = false;
            if (replaceSignals != null && signalTech.Count > count)
            {
                // we need to replace some of the signals, this is where it happens
                Dictionary<string, string> replaced = new Dictionary<string, string>(); // need to do in two stages because it can traverse an infinite loop
                for (int i = count; i < signalTech.Count; i++)
                {
                    string str = signalTech[i];
                    if (PdaId.IsTechnostring(str))
                    {
                        string dest;
                        if (replaceSignals.FindTechString(str, out dest))
                        {
                            signalTech[i] = dest;
                            replaced[str] = dest;
                        }
                        else
                        {
                            // A technostring the destination view cannot resolve leaves the layout
                            // loaded but flags it through RequirementsNotMet; the string stays
                            // unchanged in the xml.
                            m_requirementsNotMet = true;
                        }
                    }
                }
                // now do the replacement
                foreach (KeyValuePair<string, string> item in replaced)
                {
                    replaceString(item.Key, item.Value);
                }
            }
            if (this.m_onlyAddSigRefWhenVisible && signalTech.Count > count)
            {
                // With OnlyAddSigRefWhenVisible set, this layout's signals are dropped again so
                // they are not referenced until it is shown.
                signalTech.RemoveRange(count, signalTech.Count - count);
            }
            return true;
        }

        //reads the xml datas into the ClientInstanceControl
        /// <summary>
        /// Applies the state of this Layout to the ClientInstanceControl
        /// </summary>
        /// <param name="client">The client instance control to change the state of</param>
        public void UpdateLayout(ClientInstanceControl client)
        {
            if (xmldata == "") return;
            //clear everything first
            client.Docking.ClearSlaves(); //slave modules must be destroyed one by one before destroying parents
            client.Docking.ClearNonSlaves(); //non slaves are destroyed
            try
            {
                // Xml updates from the docking control are suppressed while loading; the finally
                // block always turns them back on, even after an exception.
                client.Docking.BeginIgnoreXmlUpdates();
                XmlTextReader xr = new XmlTextReader(xmldata, System.Xml.XmlNodeType.Element,
                    new XmlParserContext(null, null, "", XmlSpace.None, Encoding.UTF8));
                xr.WhitespaceHandling = WhitespaceHandling.None;

                xr.MoveToContent();
                xr.Read();
                // Only version 3 and later carry a toolbar element; version 2 has a name element
                // that is skipped, and older versions have neither.
                if (version > 2)
                {
                    client.ReadToolbarFromXml(xr);
                }
                else
                {
                    if (version == 2)
                        xr.ReadInnerXml(); // name
                }
                if (xr.Name == "DockingConfig")
                {
                    client.Docking.ReadDockingXmlConfig(xr);
                    xr.Read();
                }
                if (xr.Name == "TabbedGroups")
                {
                    client.Docking.ReadTabbedXmlConfig(xr);
                    xr.Read();
                }
                else
                    client.Docking.CreateDefaultTabbedGroups();
                // Steps over the tabbed-groups end element or an element nobody reads, so the
                // reader is on FloatPanel when one is present.
                if (xr.Name != "FloatPanel")
                    xr.Read();
                if (xr.Name == "FloatPanel")
                {
                    string xmlnode = xr.ReadOuterXml();
                    XmlDocument xd = new XmlDocument();
                    xd.LoadXml(xmlnode);
                    client.Docking.LoadFromXml(xd.DocumentElement);
                }
                else
                {
                    // no floatpanels: cleanup
                    client.Docking.LoadFromXml(null);
                }
                if (xr.Name == "WatchWindows")
                {
                    // there is a watch window
                    string xmlnode = xr.ReadOuterXml();
                    XmlDocument xd = new XmlDocument();
                    xd.LoadXml(xmlnode);
                    // Only the first child of WatchWindows, the View element SaveLayout writes, is
                    // passed on; an empty element acts like no watch window.
                    client.Docking.LoadFromXml(xd.DocumentElement.ChildNodes.Count > 0 ? xd.DocumentElement.ChildNodes[0] : null);
                }
                else
                {
                    // no watch window 
                    client.Docking.LoadFromXml(null);
                }
                client.UpdateLayoutForActiveX(); //update the client items listview and desktop mapfile
            }
            catch (Exception exc)
            {
                qualeliaLogger.Log(exc);
            }
            finally
            {
                client.Docking.ReloadLayout();
                client.Docking.RestoreActiveContent();
                client.Docking.EndIgnoreXmlUpdates(); //set dockingcontrol back
            }
            // A full collection runs after the old docking content has been torn down and rebuilt.
            GC.Collect();
        }

        /// <summary>
        /// Gets all technostrings from the layout
        /// </summary>
        /// <param name="signalTech">List of technostrings</param>
        /// <param name="replace">If true, returns friendly signalnames instead</param>
        public void ReplaceResultSignals(List<string> signalTech, bool replace)
        {
            if (xmldata == null || xmldata == string.Empty) return;
            // Without replacement, a layout that only adds references when visible reports no
            // signals at all.
            if (m_onlyAddSigRefWhenVisible && !replace) //if not replacing, no friendly names are partially saved, so don't bother
                return;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmldata);

            global::cytaRio.Shared.Gui.Views.Search.qualeliaViewBroker.SearchInLayout(doc, signalTech);
        }

        /// <summary>
        /// Returns the name
        /// </summary>
        /// <returns>The name</returns>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Clears all items in this layout
        /// </summary>
        /// <param name="client">The client instance control to clear the items of</param>
        public void Clear(ClientInstanceControl client)
        {
            client.Docking.CreateDefaultTabbedGroups();
            client.Docking.Clear();
            xmldata = "";
        }

        /// <summary>Returns the number of plr views in the layout</summary>
        public int GetNumberOfPlrViews()
        {
            if (string.IsNullOrEmpty(xmldata))
                return 0;

            // don't do this the 'proper' way for performance reasons
            int nbOfPlrViews = 0;
            string searchString = "<View Type=\"PLR view\">";

            // A culture-aware, case-insensitive text search counts only this exact attribute
            // spelling; a different quote style or extra attributes are not matched.
            int index = xmldata.IndexOf(searchString, 0, StringComparison.CurrentCultureIgnoreCase);
            while (index >= 0)
            {
                nbOfPlrViews++;
                // The search restarts one character after the last hit, so overlapping matches
                // would also be counted.
                index = xmldata.IndexOf(searchString, index + 1, StringComparison.CurrentCultureIgnoreCase);
            }
            return nbOfPlrViews;
        }

        /// <summary>
        /// Copy this layout (including the guid)
        /// </summary>
        public qualeliaLayout Copy()
        {
            // The new layout gets a fresh guid from the constructor, which is overwritten at once
            // so the copy keeps this layout's identity.
            qualeliaLayout lay = new qualeliaLayout(this.Name);
            lay.guid = guid;
            lay.version = version;
            lay.xmldata = xmldata;
            lay.background = background;
            lay.foreground = foreground;
            lay.m_onlyAddSigRefWhenVisible = this.m_onlyAddSigRefWhenVisible;
            return lay;
        }

        public qualeliaLayout Clone()
        {
            qualeliaLayout lay = Copy();
            // Unlike Copy, Clone gives the duplicate a new identity.
            lay.guid = System.Guid.NewGuid();
            return lay;
        }

        /// <summary>
        /// Replaces the timeline of the layout with the one in the reference layout
        /// </summary>
        public void UseTimelineOfLayout(string xml_ref)
        {
            string searchFor = "</Sequence>";
            // Takes everything from the first Sequence start tag to the last Sequence end tag of
            // the reference, inclusive.
            int first_ref = xml_ref.IndexOf("<Sequence ");
            int last_ref = xml_ref.LastIndexOf(searchFor);
            if (first_ref < 0 || last_ref < 0) return;
            string sub = xml_ref.Substring(first_ref, last_ref - first_ref + searchFor.Length);

            int first_dest = xmldata.IndexOf("<TabbedGroups ");
            int last_dest = xmldata.LastIndexOf("</TabbedGroups>");
            if (first_dest < 0 || last_dest < 0) return;

            searchFor = "</Sequence>";
            // The target range is searched only inside TabbedGroups, so a Sequence elsewhere in
            // this layout is left alone.
            first_dest = xmldata.IndexOf("<Sequence ", first_dest);
            last_dest = xmldata.LastIndexOf(searchFor, last_dest);
            if (first_dest < 0 || last_dest < 0) return;
            StringBuilder sb = new StringBuilder(this.xmldata);
            sb.Remove(first_dest, last_dest - first_dest + searchFor.Length);
            sb.Insert(first_dest, sub);
            xmldata = sb.ToString();
        }

        /// <summary>
        /// Remove everything that is floating and tabbed window state
        /// </summary>
        public string RemovedFloatingAndTabbedGroups()
        {
            if (string.IsNullOrEmpty(xmldata)) return null;

            string xml = xmldata;

            // remove tabbed groups
            int indexStart = xml.IndexOf("<TabbedGroups");
            int indexEnd = xml.LastIndexOf("</TabbedGroups>");
            // Uses > 0 rather than >= 0: a match at position 0 is not removed, so the root element
            // never matches.
            if (indexStart > 0 && indexEnd > 0)
                xml = xml.Remove(indexStart, (indexEnd + "</TabbedGroups>".Length) - indexStart);

            // remove floating group
            indexStart = xml.IndexOf("<FloatPanel");
            // FloatPanel uses the first end tag while TabbedGroups uses the last, so only the
            // first float panel block is removed.
            indexEnd = xml.IndexOf("</FloatPanel>");
            if (indexStart > 0 && indexEnd > 0)
                xml = xml.Remove(indexStart, (indexEnd + "</FloatPanel>".Length) - indexStart);

            return xml;
        }


        /// <summary>
        /// Draws this layout as an item of a list or combo box
        /// </summary>
        /// <param name="e"></param>
        /// <param name="index"></param>
        /// <param name="cnt"></param>
        public void DrawLayouts(DrawItemEventArgs e, int index, int cnt)
        {
            var inCombobox = (e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit;
            var isSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            var rect = e.Bounds;
            int indexWidth = 0;

            if (!inCombobox)
            {
                // The index column fits the widest number, the item count, plus 2 pixels, with at
                // least 16 pixels; e.g. a count of 150 about 20 pixels wide gives 22.
                indexWidth = Math.Max((int)Math.Ceiling(e.Graphics.MeasureString(cnt.ToString(), e.Font).Width) + 2, 16);
                rect.Width -= indexWidth;
                rect.X += indexWidth;
            }

            using (SolidBrush b = new SolidBrush(this.BackgroundColor))
                e.Graphics.FillRectangle(b, e.Bounds);

            TextRenderer.DrawText(e.Graphics, this.Name, e.Font, rect, this.ForegroundColor, this.BackgroundColor, TextFormatFlags.VerticalCenter);

            if (!inCombobox)
            {
                // layout index
                var rectIn = new Rectangle(0, e.Bounds.Y, 16, e.Bounds.Height);
                e.Graphics.FillRectangle(SystemBrushes.Window, rectIn);
                
                // highlight
                if (isSelected)
                {
                    // A selected item shows the gutter indicator and a frame instead of its index
                    // number.
                    e.Graphics.DrawImageUnscaled(Qualelia.Client.Properties.Resources.focus_gutter_indicator, rectIn.X, rectIn.Y);

                    int x = e.Bounds.X;
                    int y = e.Bounds.Y;
                    int width = e.Bounds.Width;
                    int height = e.Bounds.Height;
                    // The frame is one pixel smaller than the bounds so its right and bottom edges
                    // stay inside the item.
                    e.Graphics.DrawRectangle(System.Drawing.SystemPens.Highlight, x, y, width - 1, height - 1);
                }
                else
                {
                    if (index >= 0)
                    {
                        var rectIndex = e.Bounds;
                        rectIndex.Width = indexWidth;

                        Font indexFont = e.Font;
                        // The index is always drawn in a regular font; a font created here is
                        // disposed below, while the event's font is left to its owner.
                        if (e.Font.Style != FontStyle.Regular)
                        {
                            indexFont = new Font(e.Font, FontStyle.Regular);
                        }

                        TextRenderer.DrawText(e.Graphics, index.ToString(), indexFont, rectIndex, Color.Blue, this.BackgroundColor, TextFormatFlags.VerticalCenter);

                        if (!object.ReferenceEquals(indexFont, e.Font)) // clean
                        {
                            indexFont.Dispose();
                        }
                    }
                }
            }
        }
    }
}
