using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Controls
{
    /// <summary>
    /// A grid of the signals of a FLEX unit's link (name, unit, active; in DPMS mode also the current
    /// value, which the page takes from the unit for the DPMS link configuration it shows).
    /// SetSignals lists the signals, RefreshValues shows their values again.
    /// </summary>
    public class LinkSignalGrid : DataGridView
    {
        DeviceSignal[] signals = new DeviceSignal[0];
        bool dpmsMode;

        public LinkSignalGrid()
        {
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            Columns.Add("Name", iomf.ioma("Name"));
            Columns.Add("Unit", iomf.ioma("Unit"));
            Columns.Add(new DataGridViewCheckBoxColumn { Name = "Active", HeaderText = iomf.ioma("Active") });
            Columns.Add("Value", iomf.ioma("Value"));
            Columns["Value"].Visible = false;
        }

        /// <summary>The grid shows a DPMS link configuration: the values column is shown.</summary>
        public bool DpmsMode
        {
            get { return dpmsMode; }
            set { dpmsMode = value; Columns["Value"].Visible = value; }
        }

        public void SetSignals(DeviceSignal[] shown)
        {
            signals = shown ?? new DeviceSignal[0];
            Rows.Clear();
            foreach (DeviceSignal signal in signals)
                Rows.Add(signal.Name, signal.Unit, signal.Active, ValueText(signal));
        }

        public void RefreshValues()
        {
            for (int i = 0; i < signals.Length && i < Rows.Count; i++)
                Rows[i].Cells["Value"].Value = ValueText(signals[i]);
        }

        static string ValueText(DeviceSignal signal)
        {
            return double.IsNaN(signal.CurrentValue) ? "" : signal.CurrentValue.ToString();
        }
    }
}
