using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// The S7 PC/CP connection panel (qualelia.Controls.PCCPConfigControl) under the names the pages (iomalg,
/// iomady, iomacr) call it by: its Test (btDescription) and Scan (btConfig) buttons, its height change
/// (ControlChanged), the connection mode, loading, storing and locking the connection, and a CPU that a scan
/// listed as a link "#address;rack;slot" taken over.
/// </summary>
public class iomaed : qualelia.Controls.PCCPConfigControl
{
    /// <summary>The kind of target the connection goes to (the panel shows the same rows for both).</summary>
    public enum hf { S7isoonTCP, Sinumerik }

    public iomaed() { }

    /// <summary>A panel that also offers the S7 proxy.</summary>
    public iomaed(bool useProxy) : base(useProxy) { }

    public iomaed(hf target) { }

    public Button btDescription => BtTest;

    public Button btConfig => BtScan;

    /// <summary>Raised when the panel's height changed because rows were shown or hidden.</summary>
    public event EventHandler ControlChanged
    {
        add { onInvalidated += value; }
        remove { onInvalidated -= value; }
    }

    public S7ConnMode connMode
    {
        get { return S7ConnMode; }
        set { S7ConnMode = value; }
    }

    public int InputLeft
    {
        get { return ExtraAddLeft; }
        set { ExtraAddLeft = value; }
    }

    public void SetValues(CS7PCCPConfig conf) => LoadSettings(conf);

    public void GetValues(CS7PCCPConfig conf) => SaveSettings(conf);

    public void SetReadOnly(bool readOnly) => SetReloadingValues(readOnly);

    public void ConnectToShortName(string address, string rack, string slot) => AddExtraParam(address, rack, slot);
}
