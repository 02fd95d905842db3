using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.IoManagement
{
    /// <summary>
    /// The S7 PC/CP connection editor (iomaed) under the names the redundant S7 connection page
    /// (S7AnaRedundantConnection) uses: its Test and Scan buttons, its height change, the connection mode,
    /// loading, storing and locking the connection, and a CPU the scan listed taken over.
    /// </summary>
    internal class ConnectorControl : iomaed
    {
        public ConnectorControl(bool useProxy) : base(useProxy)
        {
        }

        public Button _buttonTest => btDescription;

        public Button _buttonScan => btConfig;

        /// <summary>Raised when rows were shown or hidden (the connection mode changed).</summary>
        public event EventHandler LayoutHeightChanged
        {
            add { ControlChanged += value; }
            remove { ControlChanged -= value; }
        }

        public S7ConnMode ConnMode
        {
            get { return connMode; }
            set { connMode = value; }
        }

        public void InitDisplay(CS7PCCPConfig config) => SetValues(config);

        public void SaveConfig(CS7PCCPConfig config) => GetValues(config);

        public void SetEnableState(bool disable) => SetReadOnly(disable);

        public void SetAddress(string name, string address, string slot) => ConnectToShortName(name, address, slot);
    }
}
