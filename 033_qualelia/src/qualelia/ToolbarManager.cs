/*
 * Saves and restores toolbar layout as XML: GetToolbarSettings turns every named ToolStrip under
 * the main panel into a ToolStripInfo record and adds the customize menu's check states, and
 * SetToolbarSettings applies them back. Both sides collect strips with GetControls, which skips
 * controls named statusBar or menuBar and any control whose type, or an ancestor's type, comes
 * from an assembly under the plugin directory. On restore, strips saved outside any panel only get
 * their visibility, while strips in a panel are taken out and joined again row by row in sorted
 * order, then positioned once more after EndInit. Layout of the whole tree stays suspended during
 * the restore.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Xml;

using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;
using qualelia.Utility;
using qualelia.Client;

namespace qualelia
{
    /// <summary>
    /// Utility class for managing the toolbars
    /// </summary>
    /// 
    class ToolbarManager
    {
        /// <summary>
        /// Closing the XmlTextWriter flushes it into the StringWriter before the text is read.
        /// </summary>
        public static string GetToolbarSettings(Control iDevPanel, ToolbarCustomizeMenu customizeContextMenu)
        {
            StringWriter wr = new StringWriter();
            XmlTextWriter xml = new XmlTextWriter(wr);
            GetToolbarSettings(iDevPanel, customizeContextMenu, xml);
            xml.Close();
            return wr.ToString();
        }

        public static void GetToolbarSettings(Control iDevPanel, ToolbarCustomizeMenu customizeContextMenu, XmlWriter xw)
        {
            xw.WriteStartElement("ToolbarSettings");
            xw.WriteStartElement("Toolbars");
            // Strips with an empty Name are not saved, because the restore matches strips by name.
            ArrayList toolStrips = GetControls(typeof(ToolStrip), true, iDevPanel.Controls, new ArrayList(), PluginManager.Instance.PluginDirectory);
            foreach (ToolStrip toolStrip in toolStrips)
            {
                if (!string.IsNullOrEmpty(toolStrip.Name))
                {
                    xw.WriteStartElement("Toolbar");
                    ToolStripInfo info = new ToolStripInfo(toolStrip);
                    info.WriteXML(xw);
                    xw.WriteEndElement();    //Toolbar
                }
            }
            xw.WriteEndElement();   //Toolbars

            // The Customize element is written only when a customize menu exists.
            ToolStripMenuItem dropDown = (customizeContextMenu != null) ? customizeContextMenu.ContextMenu : null;
            if (dropDown != null)
            {
                xw.WriteStartElement("Customize");
                xw.WriteAttributeString("ShowContextMenu", customizeContextMenu.EnableContextMenu ? "1" : "0");
                foreach (ToolStripItem item in dropDown.DropDownItems)
                {
                    AddMenu(xw, item);
                }
                xw.WriteEndElement();   //Customize
            }
            xw.WriteEndElement();   //ToolbarSettings
        }

        private static void AddMenu(XmlWriter xw, ToolStripItem item)
        {
            ToolStripMenuItem menuItem = item as ToolStripMenuItem;
            if (menuItem == null) return;

            xw.WriteStartElement("Item");
            xw.WriteAttributeString("Name", item.Name);
            // An item linked through Tag is saved as "0" only when unchecked; an item without a
            // Tag is always saved as "1".
            xw.WriteAttributeString("Available", menuItem.Tag != null && !menuItem.Checked ? "0" : "1");   //only visio toolbar, and only it's visable

            foreach (ToolStripItem subItem in menuItem.DropDownItems)
            {
                AddMenu(xw, subItem);
            }
            xw.WriteEndElement();   //Item
        }

        /// <summary>
        /// Expects the reader on the ToolbarSettings element and returns that whole element, moving
        /// the reader past it; on any other node it returns null and does not move.
        /// </summary>
        public static string GetToolbarSettings(XmlReader xr)
        {
            if (xr.Name != "ToolbarSettings") return null;
            return xr.ReadOuterXml();   //get everything inside, ignore las part \</ToolbarSettings>"
        }

        public static void SetToolbarSettings(Control iDevPanel, string data, ToolbarCustomizeMenu customizeContextMenu)
        {
            if (data == null)
                return;

            XmlDocument xd = new XmlDocument();
            // With a null XmlResolver, LoadXml does not fetch external entities or DTDs.
            xd.XmlResolver = null;
            xd.LoadXml(data);

            // search all toolbars
            ArrayList toolStrips = GetControls(typeof(ToolStrip), true, iDevPanel.Controls, new ArrayList(), PluginManager.Instance.PluginDirectory);
            // With no toolbars nothing is changed, not even the customize menu; returning before
            // SuspendAll keeps suspend and resume paired.
            if (toolStrips.Count == 0) return;

            // Every control in the tree is suspended here and resumed by ResumeAll at the end.
            SuspendAll(iDevPanel);

            XmlNode node = xd["ToolbarSettings"];

            //load customize menu
            XmlNode customize = (node != null) ? node["Customize"] : null;
            ToolStripMenuItem dropDown = (customizeContextMenu != null) ? customizeContextMenu.ContextMenu : null;
            // When either the menu or the saved Customize element is missing, a present menu is
            // reset with SetDefault instead.
            if (dropDown != null && customize != null)
            {
                bool show = true;
                XmlAttribute att = customize.Attributes["ShowContextMenu"];
                if (att != null)
                    show = att.Value != "0";    //default show
                customizeContextMenu.EnableContextMenu = show;

                LoadSubMenu(customize, dropDown);
            }
            else if (customizeContextMenu != null)
                customizeContextMenu.SetDefault();

            Dictionary<string, List<ToolStripInfo>> panels = new Dictionary<string, List<ToolStripInfo>>();
            // GetElementsByTagName searches the whole document, so Toolbar elements are found at
            // any depth.
            XmlNodeList toolBarNodeList = xd.GetElementsByTagName("Toolbar");
            foreach (XmlNode child in toolBarNodeList)
            {
                ToolStripInfo info = new ToolStripInfo(child);

                // Strips saved outside a panel only get their visibility back; the others are
                // grouped by panel key for the layout passes below.
                if (info.panelName.Length == 0)
                {
                    ToolStrip toolStrip = FindToolStrip(info.name, toolStrips);
                    if (toolStrip != null)
                        toolStrip.Visible = info.visible;
                }
                else
                {
                    if (!panels.ContainsKey(info.panelName))
                        panels.Add(info.panelName, new List<ToolStripInfo>());
                    panels[info.panelName].Add(info);
                }
            }

            //load all ToolStripPanel
            ArrayList panelList = GetControls(typeof(ToolStripPanel), true, iDevPanel.Controls, new ArrayList(), PluginManager.Instance.PluginDirectory);
            foreach (ToolStripPanel panel in panelList)
            {
                string name = panel.Name;
                // Unnamed panels get the same container-plus-dock key that ToolStripInfo saved, so
                // the dictionary lookup matches.
                if (string.IsNullOrEmpty(name))
                {
                    if (panel.Parent is ToolStripContainer && !string.IsNullOrEmpty(panel.Parent.Name))
                        name = panel.Parent.Name + "." + panel.Dock.ToString();
                }

                // Panels with no saved entries are left as they are.
                if (panels.ContainsKey(name))
                {
                    panel.BeginInit();
                    // The saved strips are taken out of the panel so Join places them again in saved order.
                    foreach (ToolStripInfo savedInfo in panels[name])
                    {
                        // Removing the saved strips first lets Join place each one again in saved
                        // order, not next to where it was.
                        ToolStrip savedStrip = string.IsNullOrEmpty(savedInfo.name) ? null : FindToolStrip(savedInfo.name, toolStrips);
                        if (savedStrip != null && panel.Controls.Contains(savedStrip))
                            panel.Controls.Remove(savedStrip);
                    }
                    List<ToolStripInfo> boundaries = panels[name];
                    if (boundaries != null) //second pass, add based on location
                    {
                        // Sorting puts visible strips first by row and column and hidden ones
                        // last, so x can track the right edge of the previous visible strip in the
                        // current row.
                        boundaries.Sort();
                        int x = 0;
                        int y = 0;
                        foreach (ToolStripInfo info in boundaries)
                        {
                            if (string.IsNullOrEmpty(info.name)) continue;

                            ToolStrip strip = FindToolStrip(info.name, toolStrips);
                            if (strip != null)
                            {
                                strip.Visible = info.visible;
                                if (info.visible)
                                {
                                    // Example: if the first strip in a row ends at 100 after
                                    // joining and the next was saved at X 80, Math.Max(100, 80)
                                    // joins it at 100 so the two do not overlap.
                                    if (info.location.Y != y)
                                    {    //new row
                                        x = 0;
                                        y = info.location.Y;
                                    }
                                    info.location.X = Math.Max(x, info.location.X);
                                }
                                // Hidden strips are joined as well, so they stay in the panel, but
                                // they do not move x.
                                panel.Join(strip, info.location);
                                if (info.visible)
                                    x = strip.Location.X + strip.Size.Width;
                            }
                        }
                    }
                    panel.EndInit();

                    // After EndInit the visible strips are placed again with the same row and
                    // overlap rules, this time by setting Location directly.
                    if (boundaries != null)
                    {
                        int x = 0;
                        int y = 0;
                        foreach (ToolStripInfo info in boundaries)
                        {
                            if (string.IsNullOrEmpty(info.name) || !info.visible) continue;

                            ToolStrip strip = FindToolStrip(info.name, toolStrips);
                            if (strip != null)
                            {
                                if (info.location.Y != y)
                                {    //new row
                                    x = 0;
                                    y = info.location.Y;
                                }
                                info.location.X = Math.Max(x, info.location.X);
                                strip.Location = info.location;
                                x = strip.Location.X + strip.Size.Width;
                            }
                        }
                    }
                }
            }
            // performLayout true makes each control lay out once with all restored settings in
            // place.
            ResumeAll(iDevPanel, true);
        }

        /// <summary>
        /// Matches saved Item elements to menu items by name on this menu level only, then recurses
        /// into the matching submenu; an element with no match or no Available attribute is skipped
        /// along with its children.
        /// </summary>
        private static void LoadSubMenu(XmlNode node, ToolStripMenuItem dropDown)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name != "Item") continue;

                XmlAttribute att = child.Attributes["Name"];
                if (att == null) continue;

                string name = att.Value;
                ToolStripItem[] item = dropDown.DropDownItems.Find(name, false);
                if (item.Length == 0) continue;

                ToolStripMenuItem menuItem = item[0] as ToolStripMenuItem;
                if (menuItem == null) continue;

                att = child.Attributes["Available"];
                if (att == null) continue;
                // A Tag holding a ToolStripItem makes the entry switch that item's Available; a
                // Tag holding a ToolStrip switches the strip's Visible; with neither, the saved
                // state is not applied.
                bool toggle = att.Value == "1";
                ToolStripItem menu = menuItem.Tag as ToolStripItem;
                if (menu == null) // regular toggle
                {
                    ToolStrip strip = menuItem.Tag as ToolStrip;
                    if (strip != null)
                    {
                        menuItem.Checked = toggle;
                        strip.Visible = toggle;
                    }
                }
                else // trigger other item
                {
                    menuItem.Checked = toggle;
                    menu.Available = toggle;
                }
                LoadSubMenu(child, menuItem);
            }
        }

        /// <summary>
        /// Returns all controls in a control of a specific type.
        /// </summary>
        /// <param name="type">Search type of controls.</param>
        /// <param name="subLevel">True if controlCollections of controls also should be searched, false otherwise.</param>
        /// <param name="coll">Controls to search.</param>
        /// <return>All controls of the specified type.</return>
        private static ArrayList GetControls(Type type, bool subLevel, Control.ControlCollection coll, ArrayList controls, string dir)
        {
            // Matches are appended to the list passed in, and that same list is returned.
            if (coll == null || controls == null) return null;
            try
            {
                // Get controls from subLevel
                for (int x = 0; x < coll.Count; x++)
                {
                    // Plugin-owned controls and those named statusBar or menuBar are left out,
                    // both when saving and when restoring.
                    if (coll[x] != null && type.IsAssignableFrom(coll[x].GetType()) &&
                        !ParentInDir(coll[x], dir, 0) && coll[x].Name != "statusBar" && coll[x].Name != "menuBar")
                        controls.Add(coll[x]);
                }

                if (!subLevel) return controls;

                // Search for controls in subLevel
                for (int x = 0; x < coll.Count; x++)
                {
                    // Forms nested in the tree are not searched.
                    if (coll[x] != null && !(coll[x] is Form) && coll[x].Controls != null
                        && coll[x].Controls.Count > 0)
                        controls = GetControls(type, subLevel, coll[x].Controls, controls, dir);
                }
            }
            catch (Exception)
            { }

            // An exception during the walk is swallowed, so the caller gets whatever was collected
            // up to that point.
            return controls;
        }

        private static bool ParentInDir(Control ctrl, string dir, int level)
        {
            // Checks the control and at most 20 of its ancestors.
            if (level > 20 || ctrl == null) return false;
            Type type = ctrl.GetType();
            // A plain string prefix test on the directory of the assembly that defines the
            // control's type.
            if (Path.GetDirectoryName(type.Assembly.Location).StartsWith(dir)) return true;
            return ctrl.Parent != null && ctrl.Parent != null && ParentInDir(ctrl.Parent, dir, level+1);
        }

        /// <summary>
        /// Returns the first strip with exactly that name, or null.
        /// </summary>
        private static ToolStrip FindToolStrip(string name, ArrayList toolStrips)
        {
            foreach (ToolStrip toolStrip in toolStrips)
            {
                if (toolStrip.Name == name) return toolStrip;
            }
            return null;
        }

        /// <summary>
        /// Suspends all toolbars and statusbars to prevent flickering.
        /// </summary>
        /// <param name="control">Root control.</param>
        private static void SuspendAll(Control control)
        {
            // Parents are suspended before their children, and ResumeAll resumes children first,
            // so each parent lays out after its children.
            control.SuspendLayout();
            Control.ControlCollection ctrls = control.Controls;
            for (int x = 0; x < ctrls.Count; x++)
                SuspendAll(ctrls[x]);
        }

        /// <summary>
        /// Resumes all toolbars and statusbars that were suspended.
        /// </summary>
        /// <param name="control">Root control.</param>
        private static void ResumeAll(Control control, bool performLayout)
        {
            Control.ControlCollection ctrls = control.Controls;
            for (int x = 0; x < ctrls.Count; x++)
                ResumeAll(ctrls[x], performLayout);
            control.ResumeLayout(performLayout);
        }

        /// <summary>
        /// Captures every sibling's location before the change and writes them back afterwards in
        /// sorted order, so showing or hiding one strip puts the others back at their captured
        /// positions.
        /// </summary>
        public static void SetVisible(ToolStrip toolStrip, bool visible)
        {
            if (toolStrip.Visible == visible) return;
            // A strip without a parent has no siblings to keep in place.
            if (toolStrip.Parent == null)
            {
                toolStrip.Visible = visible;
                return;
            }

            // Get all toolbars, and sort based on location
            List<ToolStripInfo> toolInfo = new List<ToolStripInfo>();
            foreach (Control control in toolStrip.Parent.Controls)
            {
                ToolStrip check = control as ToolStrip;
                if (check != null)
                {
                    toolInfo.Add(new ToolStripInfo(check));
                    // The captured flag takes the new visibility so the sort places the strip
                    // among the visible or the hidden ones.
                    if (check == toolStrip)
                        toolInfo[toolInfo.Count - 1].visible = visible;
                }
            }
            toolStrip.Visible = visible;
            toolInfo.Sort();

            // Set back the information
            foreach (ToolStripInfo info in toolInfo)
            {
                info.toolStrip.Location = info.location;
            }
        }

    }//class
}
