/*
 * Edits a Dundas range's scale, start and end values, widths, offset, placement and fill colour.
 * NamedElement binds a range, refills the scale list from the gauge holding it, and loads every
 * editor under the init flag. Every editor shares one handler, which writes all the values back to
 * the range at once after loading is over. An element that is not a range leaves the bound range
 * null, so later edits are ignored.
 */
using System;
using System.Windows.Forms;
using Dundas.Gauges.WinControl;
using qualelia.View.Utility;

namespace qualelia.Views.Gauges
{
    /// <summary>Property page of a circular or linear range: its scale, values, widths, placement and colour.</summary>
    internal class RangesControl : UserControl
    {
        private RangeBase r;
        /// <summary>
        /// Set while NamedElement loads the editors, so their change events do not push half-loaded
        /// values into the range.
        /// </summary>
        private bool init;
        private readonly ComboBox comboScale, comboPlacement;
        private readonly NumericUpDown udStart, udEnd, udStartWidth, udEndWidth, udOffset;
        private readonly ButtonColorEdit btnFill;

        public RangesControl()
        {
            TableLayoutPanel t = EditorLayout.CreateTable(this);
            comboScale = EditorLayout.AddRow(t, "Scale", EditorLayout.Choice(null, Range_Changed));
            udStart = EditorLayout.AddRow(t, "Start value", EditorLayout.Number(-1000000000, 1000000000, 3, Range_Changed));
            udEnd = EditorLayout.AddRow(t, "End value", EditorLayout.Number(-1000000000, 1000000000, 3, Range_Changed));
            udStartWidth = EditorLayout.AddRow(t, "Start width", EditorLayout.Number(0, 100, 1, Range_Changed));
            udEndWidth = EditorLayout.AddRow(t, "End width", EditorLayout.Number(0, 100, 1, Range_Changed));
            udOffset = EditorLayout.AddRow(t, "Distance from scale", EditorLayout.Number(-100, 100, 1, Range_Changed));
            comboPlacement = EditorLayout.AddRow(t, "Placement", EditorLayout.Choice(typeof(Placement), Range_Changed));
            btnFill = EditorLayout.AddRow(t, "Fill color", EditorLayout.Color(Range_Changed));
        }

        public NamedElement NamedElement
        {
            set
            {
                r = value as RangeBase;
                if (r == null)
                    return;
                init = true;
                // The scales offered are those of the gauge that holds the range.
                comboScale.Items.Clear();
                // A parent that is neither gauge type leaves the scale list empty.
                var cg = r.ParentElement as CircularGauge;
                var lg = r.ParentElement as LinearGauge;
                if (cg != null)
                    foreach (CircularScale s in cg.Scales) comboScale.Items.Add(s.Name);
                if (lg != null)
                    foreach (LinearScale s in lg.Scales) comboScale.Items.Add(s.Name);
                comboScale.SelectedItem = r.ScaleName;
                Utils.SetValue(udStart, r.StartValue);
                Utils.SetValue(udEnd, r.EndValue);
                Utils.SetValue(udStartWidth, r.StartWidth);
                Utils.SetValue(udEndWidth, r.EndWidth);
                Utils.SetValue(udOffset, r.DistanceFromScale);
                comboPlacement.SelectedIndex = (int)r.Placement;
                btnFill.SelectedColor = r.FillColor;
                init = false;
            }
        }

        private void Range_Changed(object sender, EventArgs e)
        {
            if (init || r == null)
                return;
            // With no selection, for example when the range's scale name was not listed, the range
            // keeps its current scale name instead of losing it.
            if (comboScale.SelectedItem != null)
                r.ScaleName = (string)comboScale.SelectedItem;
            // Values are cast from decimal: start and end go to double, limited by the editors to
            // ±1,000,000,000 with three decimals, while widths and offset go to float.
            r.StartValue = (double)udStart.Value;
            r.EndValue = (double)udEnd.Value;
            r.StartWidth = (float)udStartWidth.Value;
            r.EndWidth = (float)udEndWidth.Value;
            r.DistanceFromScale = (float)udOffset.Value;
            r.Placement = (Placement)comboPlacement.SelectedIndex;
            r.FillColor = btnFill.SelectedColor;
        }
    }
}
