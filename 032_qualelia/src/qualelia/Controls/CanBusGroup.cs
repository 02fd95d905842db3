using System.Windows.Forms;

namespace qualelia.Controls
{
    /// <summary>
    /// Group of one CAN bus of a unit (its number: BusNr): how many COBs the unit receives and sends on it.
    /// EnableWithPropertyGrid: the group is enabled and disabled together with the unit's property grid.
    /// </summary>
    public class CanBusGroup : GroupBox
    {
        private readonly Label m_label;

        public CanBusGroup(int busNr)
        {
            BusNr = busNr;
            Text = "CAN " + (busNr + 1);
            Height = 60;
            m_label = new Label();
            m_label.Dock = DockStyle.Fill;
            Controls.Add(m_label);
        }

        public int BusNr { get; private set; }

        public bool EnableWithPropertyGrid { get; set; } = true;

        public void ShowBus(IOCanUnit unit)
        {
            int received = 0, sent = 0;
            if (unit != null)
                foreach (IOCanLink link in unit.Links)
                {
                    foreach (IOCanVariable v in link.CanVariables)
                        if (v.BusNr == BusNr)
                            received++;
                    foreach (IOCanVariable v in link.CanOutputVariables)
                        if (v.BusNr == BusNr)
                            sent++;
                }
            m_label.Text = qualelia.Utility.Localizer.GetString("CanBusUse", received, sent);
        }
    }
}
