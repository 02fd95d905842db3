/*
 * Builds a scrolling two-column table that fills its owner, then appends rows of a label plus an
 * editor stretched across the second column. AddRow returns the editor it was given, so callers
 * can store it in a typed field in one step. The editor factories attach the given change handler
 * when they create the editor, so it also fires when code sets values later; the property pages
 * guard against this with their own flags.
 */
using System;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.Views.Gauges
{
    /// <summary>Builds the two-column (label, editor) pages of GaugesControl and RangesControl.</summary>
    internal static class EditorLayout
    {
        public static TableLayoutPanel CreateTable(Control owner)
        {
            var t = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true, Padding = new Padding(6) };
            t.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            t.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            owner.Controls.Add(t);
            return t;
        }

        public static T AddRow<T>(TableLayoutPanel t, string label, T editor) where T : Control
        {
            // RowCount grows first and both controls go into the new last row, so rows appear in
            // call order; the first call fills row 0.
            t.RowCount++;
            t.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, t.RowCount - 1);
            editor.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            t.Controls.Add(editor, 1, t.RowCount - 1);
            return editor;
        }

        public static NumericUpDown Number(decimal min, decimal max, int decimals, EventHandler changed)
        {
            var ud = new NumericUpDown { Minimum = min, Maximum = max, DecimalPlaces = decimals };
            ud.ValueChanged += changed;
            return ud;
        }

        /// <summary>A drop-down list whose item index is the value of the enum type (items in enum order).</summary>
        public static ComboBox Choice(Type enumType, EventHandler changed)
        {
            var c = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            // A null type leaves the list empty for the caller to fill, as the parent and scale
            // lists are.
            if (enumType != null)
                c.Items.AddRange(Enum.GetNames(enumType));
            c.SelectedIndexChanged += changed;
            return c;
        }

        public static ButtonColorEdit Color(EventHandler changed)
        {
            var b = new ButtonColorEdit();
            b.ColorChanged += changed;
            return b;
        }
    }
}
