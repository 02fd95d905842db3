using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.View.Utility
{
    public static class ReplaceUtil
    {
        /// <summary>
        /// Puts ctrl in the place of a designer placeholder: same parent, bounds, anchor, dock,
        /// tab index and z-order; the placeholder is taken out of the parent but not disposed: its owner
        /// may still switch it (e.g. the SQL Server panel shows or hides its password placeholder).
        /// </summary>
        public static T ReplaceControl<T>(this Control placeholder, T ctrl) where T : Control
        {
            Control parent = placeholder.Parent;
            ctrl.Bounds = placeholder.Bounds;
            ctrl.Anchor = placeholder.Anchor;
            ctrl.Dock = placeholder.Dock;
            ctrl.TabIndex = placeholder.TabIndex;
            // Visible reads false for every control of a form not shown yet: the placeholder's own hiding is
            // only known once its parent shows (a replacement made in a constructor stays visible).
            if (placeholder.Visible || placeholder.Parent == null || placeholder.Parent.Visible)
                ctrl.Visible = placeholder.Visible;
            // Enabled reads false too under a disabled parent: only then is the placeholder's own state not known (a
            // replacement made while its panel is off follows the panel once it is on).
            if (placeholder.Parent == null || placeholder.Parent.Enabled)
                ctrl.Enabled = placeholder.Enabled;
            if (parent != null)
            {
                int index = parent.Controls.GetChildIndex(placeholder);
                if (parent is TableLayoutPanel table)
                {
                    TableLayoutPanelCellPosition pos = table.GetPositionFromControl(placeholder);
                    parent.Controls.Remove(placeholder);
                    table.Controls.Add(ctrl, pos.Column, pos.Row);
                }
                else
                {
                    parent.Controls.Remove(placeholder);
                    parent.Controls.Add(ctrl);
                }
                parent.Controls.SetChildIndex(ctrl, index);
            }
            return ctrl;
        }
    }

    public static class ComboBoxAutoSizer
    {
        /// <summary>Widens the drop-down list of the combo box so its longest item fits.</summary>
        public static void AutoSizeDropDown(ComboBox combo, int extra = 0, int minWidth = 0)
        {
            int width = Math.Max(combo.Width, minWidth);
            using (Graphics g = combo.CreateGraphics())
            {
                foreach (object item in combo.Items)
                {
                    int w = (int)Math.Ceiling(g.MeasureString(combo.GetItemText(item), combo.Font).Width) + extra;
                    if (combo.Items.Count > combo.MaxDropDownItems)
                        w += SystemInformation.VerticalScrollBarWidth;
                    width = Math.Max(width, w);
                }
            }
            combo.DropDownWidth = width;
        }
    }

    /// <summary>One colour dialog shared by all editors, so custom colours survive between uses.</summary>
    public static class StandardColorDialog
    {
        static ColorDialog instance;

        public static ColorDialog GetInstance()
        {
            if (instance == null)
                instance = new ColorDialog { FullOpen = true, AnyColor = true };
            return instance;
        }
    }

    /// <summary>Cursors of the views; they map onto the system cursors of the same purpose.</summary>
    public static class QualeliaCursors
    {
        public static Cursor BlackCross => Cursors.Cross;
        public static Cursor Axis => Cursors.Hand;
        public static Cursor DragAxisHorz => Cursors.SizeWE;
        public static Cursor DragAxisVert => Cursors.SizeNS;
        public static Cursor DragAnalog => Cursors.Hand;
        public static Cursor DragDigital => Cursors.Hand;
        public static Cursor DragCopy => Cursors.UpArrow;
    }
}
