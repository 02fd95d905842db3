/*
 * Two modal dialogs for Inspectra settings. MaxNumberForm holds a band count inside the range
 * given at construction. ProcessConditionZonesForm edits a process condition parameter's zone
 * borders in a grid bound to a list of Border rows. Equidistant mode regenerates the rows from
 * Min, Max and NrZones and makes the grid read-only, while custom mode lets the rows be edited.
 * The parameter is changed only when OK passes the border check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using cytaRio.QuadaRo.Properties;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared.Gui.Inspectra.Controls
{
    /// <summary>Asks for a maximum number (of bands) between the given limits.</summary>
    public class MaxNumberForm : Form
    {
        private readonly NumericUpDown number;

        public MaxNumberForm(int minimum, int maximum)
        {
            Text = Resources.ConfigureMaximumBands;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(260, 70);
            // Math.Max keeps the range from inverting: with limits 5 and 3, the only value offered
            // is 5.
            number = new NumericUpDown { Minimum = minimum, Maximum = Math.Max(minimum, maximum), Location = new Point(12, 12), Width = 236 };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(92, 40) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(173, 40) };
            Controls.AddRange(new Control[] { number, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>A value outside the limits is clamped into them.</summary>
        public int Value
        {
            get { return (int)number.Value; }
            // NumericUpDown throws for a value outside its range, so the value is clamped first;
            // with limits 0 and 10, setting 15 stores 10.
            set { number.Value = Math.Min(number.Maximum, Math.Max(number.Minimum, value)); }
        }
    }

    /// <summary>
    /// Edits how a process condition input splits into zones: equidistant (from Min, Max and
    /// NrZones) or custom borders, one a row. OK refuses borders that do not rise strictly and
    /// otherwise writes the choice into the parameter.
    /// </summary>
    public class ProcessConditionZonesForm : Form
    {
        private readonly ConditionParameter parameter;
        private readonly RadioButton radioEquidistant;
        private readonly RadioButton radioCustom;
        private readonly DataGridView grid;
        /// <summary>
        /// One row per border, so n zones have n + 1 rows.
        /// </summary>
        private readonly BindingList<Border> borders = new BindingList<Border>();

        public ProcessConditionZonesForm(ConditionParameter parameter)
        {
            this.parameter = parameter;
            Text = parameter.Name;
            ShowInTaskbar = MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(280, 360);

            radioEquidistant = new RadioButton { Text = cytaRio.Shared.Properties.Resources.Equidistant, Dock = DockStyle.Top };
            radioCustom = new RadioButton { Text = cytaRio.Shared.Properties.Resources.Custom, Dock = DockStyle.Top };
            grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Value", HeaderText = Resources.Zone });
            grid.DataSource = borders;

            Button ok = new Button { Text = "OK" };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => OnOk();
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            // Docked controls are laid out from the last added to the first, so the buttons take
            // the bottom, the equidistant radio the top, the custom radio sits below it and the
            // grid fills what is left.
            Controls.AddRange(new Control[] { grid, radioCustom, radioEquidistant, buttons });
            AcceptButton = ok;
            CancelButton = cancel;

            IReadOnlyList<double> custom = parameter.CustomZoneBorders;
            // Stored custom borders are shown only when enabled and non-empty; otherwise the
            // equidistant borders are shown, even in custom mode, as a starting point.
            if (parameter.EnableCustomZoneBorders && custom.Count > 0)
                foreach (double d in custom) borders.Add(new Border { Value = d });
            else
                FillEquidistant();
            // The handler is attached after both radios are set, so loading does not trigger it;
            // the explicit UpdateMode call then sets the grid's read-only state.
            radioCustom.Checked = parameter.EnableCustomZoneBorders;
            radioEquidistant.Checked = !parameter.EnableCustomZoneBorders;
            radioCustom.CheckedChanged += (s, e) => UpdateMode();
            UpdateMode();
        }

        /// <summary>Borders Min, Min + step, ... Max of NrZones equal zones.</summary>
        private void FillEquidistant()
        {
            borders.Clear();
            // Min 0, Max 10 and NrZones 4 give a step of 2.5 and borders 0, 2.5, 5, 7.5, 10.
            double step = (parameter.Max - parameter.Min) / parameter.NrZones;
            for (int i = 0; i <= parameter.NrZones; i++)
                borders.Add(new Border { Value = parameter.Min + i * step });
        }

        private void UpdateMode()
        {
            // Switching to equidistant discards custom edits in the grid; switching back keeps the
            // regenerated values as a starting point.
            if (!radioCustom.Checked)
                FillEquidistant();
            grid.ReadOnly = !radioCustom.Checked;
        }

        private void OnOk()
        {
            // Commits a cell still in edit into its Border before the values are read.
            grid.EndEdit();
            if (radioCustom.Checked)
            {
                List<double> values = new List<double>();
                foreach (Border b in borders) values.Add(b.Value);
                for (int i = 1; i < values.Count; i++)
                {
                    // Borders must rise strictly: 0, 5, 5 fails at i = 2 and shows "Zone 2: 5",
                    // and the dialog stays open.
                    if (values[i] <= values[i - 1])
                    {
                        MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, "{0} {1}: {2}", Resources.Zone, i, values[i]), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                parameter.EnableCustomZoneBorders = true;
                parameter.UpdateCustomZoneBorders(values);
            }
            else
            {
                // Only the flag is cleared here; the stored custom borders are left as they were.
                parameter.EnableCustomZoneBorders = false;
            }
            // The OK button carries no DialogResult, so the form closes only here, after the
            // check.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Wraps each border in a property so the grid column can bind to it by the name "Value".
        /// </summary>
        internal class Border
        {
            public double Value { get; set; }
        }
    }
}
