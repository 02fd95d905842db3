using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace qualelia.ServerConfig
{
    /// <summary>
    /// The PROFIBUS browser tab of the DPMS device page: shows one slave of a bus (ShowDevice, as the DPMS bus panel hands
    /// an opened slave: the bus, the station address and the bus answer, whose bus block iomakj is followed by one state
    /// byte per station 0..126, 0 for no slave) and then the slave's data the page receives for it (OnDataReceived, hex).
    /// </summary>
    internal class ProfibusBrowserControl : UserControl
    {
        private const int Stations = 127;

        private readonly IProfibusBrowserOwner owner;
        private readonly Label device;
        private readonly Label state;
        private readonly TextBox data;

        public ProfibusBrowserControl(IProfibusBrowserOwner owner)
        {
            this.owner = owner;
            Size = new System.Drawing.Size(392, 260);
            device = new Label { Name = "device", Location = new System.Drawing.Point(4, 4), AutoSize = true };
            state = new Label { Name = "state", Location = new System.Drawing.Point(4, 24), AutoSize = true };
            data = new TextBox
            {
                Name = "data",
                Location = new System.Drawing.Point(4, 46),
                Size = new System.Drawing.Size(380, 200),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9f),
            };
            Controls.AddRange(new Control[] { device, state, data });
        }

        /// <summary>Shows the slave and asks the owner for its data; false (nothing changes) for no slave or a station outside 0..126.</summary>
        public bool ShowDevice(ProfibusDeviceKind kind, byte[] busData)
        {
            if (kind == null || kind.iomb < 0 || kind.iomb >= Stations)
                return false;
            device.Text = global::iomf.ioma("Bus") + " " + (kind.ioma + 1) + ", station " + kind.iomb;
            int block = Marshal.SizeOf(typeof(iomakj));
            if (busData != null && busData.Length >= block + Stations)
            {
                byte slave = busData[block + kind.iomb];
                state.Text = slave == 0 ? "No slave at this station" : "State 0x" + slave.ToString("X2");
            }
            else
            {
                state.Text = "";
            }
            data.Text = "";
            owner.RequestUpdate();
            return true;
        }

        /// <summary>Shows the shown slave's data (the first argument).</summary>
        public void OnDataReceived(object[] arguments)
        {
            byte[] bytes = arguments != null && arguments.Length > 0 ? arguments[0] as byte[] : null;
            data.Text = bytes == null ? "" : string.Join(" ", bytes.Select(b => b.ToString("X2")));
        }
    }
}
