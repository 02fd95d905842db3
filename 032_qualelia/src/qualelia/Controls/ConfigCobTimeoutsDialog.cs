/*
 * Builds a grid of the unit's received COBs from its input variables, lets the user edit only the
 * time-out column, and on OK writes each row's value back to every input variable on that bus and
 * COB; Cancel closes without writing anything.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Utility;

namespace qualelia.Controls
{
    /// <summary>
    /// Edits the time-outs of the COBs a CAN device receives: one row per bus and COB; OK gives the
    /// entered time-out (ms, 0: no check) to every received variable of that COB.
    /// </summary>
    public class ConfigCobTimeoutsDialog : Form
    {
        private readonly IOCanDeviceUnit m_unit;
        private readonly DataGridView m_grid;

        public ConfigCobTimeoutsDialog(IOCanDeviceUnit unit)
        {
            m_unit = unit;
            Text = Localizer.GetString("ConfigureCobTimeouts");
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(360, 400);

            m_grid = new DataGridView();
            m_grid.Dock = DockStyle.Fill;
            m_grid.AllowUserToAddRows = false;
            m_grid.AllowUserToDeleteRows = false;
            m_grid.Columns.Add("Bus", "Bus");
            m_grid.Columns.Add("Cob", "COB");
            m_grid.Columns.Add("Timeout", Localizer.GetString("TimeoutMs"));
            m_grid.Columns[0].ReadOnly = true;
            m_grid.Columns[1].ReadOnly = true;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.AutoSize = true;
            Button cancel = new Button();
            cancel.Text = Localizer.GetString("Cancel");
            cancel.DialogResult = DialogResult.Cancel;
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Click += (s, e) => Apply();
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(m_grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;

            FillRows();
        }

        private void FillRows()
        {
            if (m_unit == null)
                return;
            // Sorted by a key packing the bus above the COB: bus 1, COB 0x181 gives 0x10181, so
            // rows come by bus, then COB; this keeps them apart only while COB numbers fit in 16
            // bits. The first input variable found for a COB supplies the shown time-out.
            SortedDictionary<int, int> cobs = new SortedDictionary<int, int>();
            foreach (IOCanLink link in m_unit.Links)
                foreach (IOCanVariable v in link.CanVariables)
                {
                    IOCanVariableInput input = v as IOCanVariableInput;
                    int key = v.BusNr << 16 | v.CobNr;
                    if (input != null && !cobs.ContainsKey(key))
                        cobs.Add(key, input.Timeout);
                }
            foreach (KeyValuePair<int, int> cob in cobs)
                m_grid.Rows.Add(cob.Key >> 16, "0x" + (cob.Key & 0xFFFF).ToString("X"), cob.Value);
        }

        private void Apply()
        {
            // Commits the cell still being edited, so a value typed without leaving the cell is
            // read.
            m_grid.EndEdit();
            foreach (DataGridViewRow row in m_grid.Rows)
            {
                // The read-only bus cell still holds the int given to Rows.Add; the COB text keeps
                // its 0x prefix, which Convert.ToInt32 with base 16 accepts.
                int bus = (int)row.Cells[0].Value;
                int cob = System.Convert.ToInt32((string)row.Cells[1].Value, 16);
                int timeout;
                // Edited cells hold text and untouched ones the original int, hence the string
                // conversion; empty, non-numeric or negative entries skip the row and leave those
                // variables unchanged.
                if (!int.TryParse(System.Convert.ToString(row.Cells[2].Value), out timeout) || timeout < 0)
                    continue;
                foreach (IOCanLink link in m_unit.Links)
                    foreach (IOCanVariable v in link.CanVariables)
                        if (v is IOCanVariableInput && v.BusNr == bus && v.CobNr == cob)
                            ((IOCanVariableInput)v).Timeout = timeout;
            }
        }
    }
}
