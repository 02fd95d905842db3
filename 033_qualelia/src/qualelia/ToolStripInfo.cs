/*
 * Records a ToolStrip's name, size, location, visibility and containing panel, writes these as XML
 * elements, rebuilds them from such an element, and orders records for layout. The XML constructor
 * leaves toolStrip null, so only records built from a live strip can move it.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using qualelia.Utility;

namespace qualelia
{
    /// <summary>
    /// Helper class for storing toolstrip settings
    /// </summary>
    class ToolStripInfo : IComparable<ToolStripInfo>
    {
        public string name;
        public Size size;
        public Point location;
        public bool visible;
        public string panelName;
        public ToolStrip toolStrip;

        public ToolStripInfo(ToolStrip toolStrip)
        {
            this.toolStrip = toolStrip;
            name = toolStrip.Name;
            size = toolStrip.Size;
            location = toolStrip.Location;
            visible = toolStrip.Visible;
            panelName = "";

            // An unnamed panel is keyed by its ToolStripContainer's name plus the dock side, e.g.
            // a container named Main docked Top gives Main.Top; ToolbarManager builds the same key
            // on restore.
            ToolStripPanel panel = toolStrip.Parent as ToolStripPanel;
            if (panel != null)
            {
                if (!string.IsNullOrEmpty(panel.Name))
                    panelName = panel.Name;
                else if (panel.Parent is ToolStripContainer && !string.IsNullOrEmpty(panel.Parent.Name))
                    panelName = panel.Parent.Name + "." + panel.Dock.ToString();
            }
        }

        public void WriteXML(XmlWriter xw)
        {
            xw.WriteElementString("Name", name);

            // Size and Location are stored as "width,height" and "x,y", which the XML constructor
            // splits on the comma.
            xw.WriteElementString("Size", size.Width.ToString() + "," + size.Height.ToString());
            xw.WriteElementString("Location", location.X.ToString() + "," + location.Y.ToString());
            xw.WriteElementString("Visible", visible ? "1" : "0");
            xw.WriteElementString("ToolStripPanelName", panelName);
        }

        public ToolStripInfo(XmlNode node)
        {
            name = XmlHelper.LoadElementString(node, "Name", "");

            string value = XmlHelper.LoadElementString(node, "Size", "100,20");
            string[] tokens = value.Split(',');
            // A stored value without a comma throws here when tokens[1] is read.
            size = new Size(int.Parse(tokens[0]), int.Parse(tokens[1]));

            value = XmlHelper.LoadElementString(node, "Location", "0,0");
            tokens = value.Split(',');
            location = new Point(int.Parse(tokens[0]), int.Parse(tokens[1]));

            visible = XmlHelper.LoadElementBool(node, "Visible", true);
            panelName = XmlHelper.LoadElementString(node, "ToolStripPanelName", "");
        }

        #region IComparable<ToolStripInfo> Members

        /// <summary>
        /// Visible strips sort before hidden ones, then by row (Y) and within a row by X; e.g. a
        /// visible strip at (50,0) comes before a visible one at (0,25), and both come before any
        /// hidden strip.
        /// </summary>
        public int CompareTo(ToolStripInfo other)
        {
            if (visible != other.visible)
            {
                if (!visible)
                    return 1;
                else
                    return -1;
            }
            else if (location.Y != other.location.Y)
                return location.Y - other.location.Y;
            return location.X - other.location.X;
        }

        #endregion
    }
}
