using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.View.Utility
{
    /// <summary>
    /// Saves and loads the column layout of a grid view (visibility, order, width) and offers the
    /// columns in a context menu to show or hide them. Columns named in the exclude list are left
    /// to their owner: they are neither stored, restored nor offered. A stored layout of another
    /// version is ignored and the default layout (the one at construction) is used instead.
    /// </summary>
    public class GridLayoutSerializer
    {
        [Flags]
        public enum PropertyFlags
        {
            None = 0,
            /// <summary>Also store the back colour of the view's style conditions, per column.</summary>
            BackColorStyleCondition = 1
        }

        struct ColumnLayout { public bool Visible; public int VisibleIndex, Width; }

        readonly GridView view;
        readonly int version;
        readonly PropertyFlags flags;
        readonly List<string> excluded;
        readonly Dictionary<GridColumn, ColumnLayout> defaults = new Dictionary<GridColumn, ColumnLayout>();
        readonly HashSet<ContextMenuStrip> menus = new HashSet<ContextMenuStrip>();

        /// <summary>Raised with the column as sender after the user showed or hid it from the menu.</summary>
        public event EventHandler ColumnVisibilityChanged;

        public GridLayoutSerializer(GridView view, int version, List<string> excludedColumns)
            : this(view, version, PropertyFlags.None, excludedColumns) { }

        public GridLayoutSerializer(GridView view, PropertyFlags flags, List<string> excludedColumns)
            : this(view, 1, flags, excludedColumns) { }

        GridLayoutSerializer(GridView view, int version, PropertyFlags flags, List<string> excludedColumns)
        {
            this.view = view;
            this.version = version;
            this.flags = flags;
            excluded = excludedColumns ?? new List<string>();
            foreach (GridColumn c in Columns())
                defaults[c] = new ColumnLayout { Visible = c.Visible, VisibleIndex = c.VisibleIndex, Width = c.Width };
        }

        IEnumerable<GridColumn> Columns()
        {
            foreach (GridColumn c in view.Columns)
                if (!excluded.Contains(c.FieldName))
                    yield return c;
        }

        public void SaveLayout(XmlWriter w)
        {
            w.WriteElementString("Version", version.ToString(CultureInfo.InvariantCulture));
            foreach (GridColumn c in Columns())
            {
                w.WriteStartElement("Column");
                w.WriteAttributeString("field", c.FieldName);
                w.WriteAttributeString("visible", c.Visible ? "1" : "0");
                w.WriteAttributeString("index", c.VisibleIndex.ToString(CultureInfo.InvariantCulture));
                w.WriteAttributeString("width", c.Width.ToString(CultureInfo.InvariantCulture));
                StyleFormatCondition cond = Condition(c);
                if (cond != null)
                    w.WriteAttributeString("backColor", cond.Appearance.BackColor.ToArgb().ToString("X8"));
                w.WriteEndElement();
            }
        }

        public void LoadLayout(XmlNode node)
        {
            if (node == null || XmlHelper.LoadElementInt(node, "Version", -1) != version)
            {
                Reset();
                return;
            }
            view.BeginUpdate();
            try
            {
                var order = new SortedList<int, GridColumn>();
                foreach (XmlNode n in node.SelectNodes("Column"))
                {
                    GridColumn c = view.Columns.ColumnByFieldName(n.Attributes?["field"]?.Value ?? string.Empty);
                    if (c == null || excluded.Contains(c.FieldName)) continue;
                    c.Width = Int(n, "width", c.Width);
                    int index = Int(n, "index", -1);
                    if (Int(n, "visible", 1) != 0 && index >= 0 && !order.ContainsKey(index))
                        order.Add(index, c);
                    else
                        c.Visible = false;
                    StyleFormatCondition cond = Condition(c);
                    string back = n.Attributes["backColor"]?.Value;
                    if (cond != null && back != null && int.TryParse(back, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int argb))
                        cond.Appearance.BackColor = Color.FromArgb(argb);
                }
                // in stored order, so each index refers to the columns already placed before it
                foreach (var kv in order)
                    kv.Value.VisibleIndex = kv.Key;
            }
            finally
            {
                view.EndUpdate();
            }
        }

        /// <summary>Restores the layout the grid had when this serializer was made.</summary>
        public void Reset()
        {
            view.BeginUpdate();
            try
            {
                var order = new SortedList<int, GridColumn>();
                foreach (var kv in defaults)
                {
                    kv.Key.Width = kv.Value.Width;
                    if (kv.Value.Visible && !order.ContainsKey(kv.Value.VisibleIndex)) order.Add(kv.Value.VisibleIndex, kv.Key);
                    else kv.Key.Visible = false;
                }
                foreach (var kv in order)
                    kv.Value.VisibleIndex = kv.Key;
            }
            finally
            {
                view.EndUpdate();
            }
        }

        /// <summary>Adds one checked item per column (show/hide) to the menu.</summary>
        public void AddCommandsToContextMenu(ContextMenuStrip menu)
        {
            foreach (GridColumn c in Columns())
            {
                var item = new ToolStripMenuItem(c.GetCaption()) { CheckOnClick = true, Checked = c.Visible, Tag = c };
                item.Click += (s, e) =>
                {
                    var column = (GridColumn)item.Tag;
                    column.Visible = item.Checked;
                    ColumnVisibilityChanged?.Invoke(column, EventArgs.Empty);
                };
                menu.Items.Add(item);
            }
            // the items follow changes made elsewhere (load, reset) when the menu opens
            if (menus.Add(menu))
                menu.Opening += (s, e) =>
                {
                    foreach (ToolStripItem i in menu.Items)
                        if (i is ToolStripMenuItem mi && mi.Tag is GridColumn c)
                            mi.Checked = c.Visible;
                };
        }

        StyleFormatCondition Condition(GridColumn c)
        {
            if ((flags & PropertyFlags.BackColorStyleCondition) == 0) return null;
            foreach (StyleFormatCondition f in view.FormatConditions)
                if (f.Column == c) return f;
            return null;
        }

        static int Int(XmlNode n, string attr, int def)
        {
            string s = n.Attributes?[attr]?.Value;
            return s != null && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : def;
        }
    }
}
