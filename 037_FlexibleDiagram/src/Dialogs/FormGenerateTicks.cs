/*
 * Builds an evenly spaced tick list for an axis from three spinners. The constructor fills a
 * two-column table of labels and spinners above the OK row of DialogForm. OnOK, run when OK is
 * clicked, replaces the ticks of the settings object it was given, changing that object in place.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace FlexibleDiagram
{
    /// <summary>
    /// Generates the ticks of a base axis: a count of ticks from a start position in equal steps,
    /// labelled with their position. Works on the settings it is given; OK leaves them in newSettings.
    /// </summary>
    internal class FormGenerateTicks : DialogForm
    {
        public AxisBaseSettings newSettings;
        private readonly NumericUpDown numCount = new NumericUpDown { Minimum = 1, Maximum = 10000, Value = 10 };
        private readonly NumericUpDown numStart = new NumericUpDown { Minimum = -1000000, Maximum = 1000000, DecimalPlaces = 3, Value = 0 };
        private readonly NumericUpDown numStep = new NumericUpDown { Minimum = -1000000, Maximum = 1000000, DecimalPlaces = 3, Value = 1 };

        public FormGenerateTicks(AxisBaseSettings settings)
            : base(Properties.Resources.TooltipButtonNewTicks, new Size(260, 140))
        {
            newSettings = settings;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            AddRow(table, "Count", numCount);
            AddRow(table, "Start", numStart);
            AddRow(table, "Step", numStep);
            Controls.Add(table);
            // Moving the fill-docked table to the front docks it last, so it fills only the space
            // the bottom button row leaves.
            table.BringToFront();
        }

        private static void AddRow(TableLayoutPanel table, string text, Control c)
        {
            table.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(c);
        }

        protected override void OnOK()
        {
            var ticks = newSettings.TickList.ticks;
            // Existing ticks are discarded, not merged.
            ticks.Clear();
            double start = (double)numStart.Value, step = (double)numStep.Value;
            for (int i = 0; i < (int)numCount.Value; i++)
            {
                // For example start 0, step 0.5 and count 3 give ticks at 0, 0.5 and 1, each
                // labelled with its own value in the current culture's number format.
                double v = start + i * step;
                ticks.Add(new DoubleTick(0, v, v.ToString(CultureInfo.CurrentCulture)));
            }
        }
    }
}
