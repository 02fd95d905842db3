using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Editor of an S7 PC/CP connection (CS7PCCPConfig): destination address, access point, PLC number and
/// CPU type, with the page's Test (btDescription) and Scan (btConfig) buttons beneath. The pages
/// (iomalg, iomady, iomacr) put it in place of their config panel and follow its height through ControlChanged.
/// </summary>
public class iomaed : UserControl
{
    /// <summary>The kind of target the connection goes to.</summary>
    public enum hf { S7isoonTCP, Sinumerik }

    private readonly hf target;
    private readonly bool useProxy;
    private S7ConnMode mode = S7ConnMode.Direct;
    private readonly Label lbDest = new Label();
    private readonly TextBox txDest = new TextBox();
    private readonly Label lbAccessPoint = new Label();
    private readonly TextBox txAccessPoint = new TextBox();
    private readonly Label lbPlcNr = new Label();
    private readonly NumericUpDown spPlcNr = new NumericUpDown();
    private readonly Label lbCpuType = new Label();
    private readonly ComboBox cbCpuType = new ComboBox();
    public readonly Button btDescription = new Button();
    public readonly Button btConfig = new Button();
    private int inputLeft = 110;

    /// <summary>Raised when the editor's height changed because rows were shown or hidden.</summary>
    public event EventHandler ControlChanged;

    public iomaed() : this(hf.S7isoonTCP) { }

    /// <summary>An editor for connections that go through the S7 proxy.</summary>
    public iomaed(bool useProxy) : this(hf.S7isoonTCP)
    {
        this.useProxy = useProxy;
    }

    public iomaed(hf target)
    {
        this.target = target;
        lbDest.Text = "Address:";
        lbAccessPoint.Text = "Access point:";
        lbPlcNr.Text = "PLC number:";
        lbCpuType.Text = "CPU type:";
        spPlcNr.Maximum = 255;
        cbCpuType.DropDownStyle = ComboBoxStyle.DropDownList;
        cbCpuType.Items.AddRange(new object[] { "S7-300/400", "S7-200", "Logo", "S7 TIA", "others" });
        cbCpuType.SelectedIndex = 0;
        btDescription.Text = "Test";
        btConfig.Text = "Scan";
        Controls.AddRange(new Control[] { lbDest, txDest, lbAccessPoint, txAccessPoint, lbPlcNr, spPlcNr, lbCpuType, cbCpuType, btDescription, btConfig });
        txDest.TextChanged += (s, e) => OnValueChanged();
        txAccessPoint.TextChanged += (s, e) => OnValueChanged();
        spPlcNr.ValueChanged += (s, e) => OnValueChanged();
        cbCpuType.SelectedIndexChanged += (s, e) => OnValueChanged();
        ArrangeRows();
    }

    /// <summary>Raised when the user changed a value.</summary>
    public event EventHandler ValueChanged;

    private void OnValueChanged()
    {
        ValueChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The connection mode; PC/CP shows the access point, S7-1x00 hides the CPU type (the CPU is found on connect).</summary>
    public S7ConnMode connMode
    {
        get { return mode; }
        set
        {
            if (mode == value)
                return;
            mode = value;
            ArrangeRows();
        }
    }

    /// <summary>Left edge of the input column, so it lines up with the page's own fields.</summary>
    public int InputLeft
    {
        get { return inputLeft; }
        set
        {
            inputLeft = value;
            ArrangeRows();
        }
    }

    public void SetValues(CS7PCCPConfig conf)
    {
        txDest.Text = conf.Dest ?? "";
        txAccessPoint.Text = conf.AccessPoint ?? "";
        spPlcNr.Value = Math.Max(spPlcNr.Minimum, Math.Min(spPlcNr.Maximum, conf.PLCNr));
        cbCpuType.SelectedIndex = Math.Min((int)conf.CPUType, cbCpuType.Items.Count - 1);
    }

    public void GetValues(CS7PCCPConfig conf)
    {
        conf.Dest = txDest.Text.Trim();
        conf.AccessPoint = txAccessPoint.Text.Trim();
        conf.PLCNr = (int)spPlcNr.Value;
        conf.CPUType = (S7CPUType)cbCpuType.SelectedIndex;
        if (useProxy)
            conf.UseProxy = true;
    }

    public void SetReadOnly(bool readOnly)
    {
        txDest.ReadOnly = readOnly;
        txAccessPoint.ReadOnly = readOnly;
        spPlcNr.Enabled = !readOnly;
        cbCpuType.Enabled = !readOnly;
    }

    /// <summary>
    /// Takes over a CPU that the scan listed as a link "#name;address;slot": the address becomes the
    /// destination and the slot the PLC number.
    /// </summary>
    public void ConnectToShortName(string name, string address, string slot)
    {
        txDest.Text = address;
        int nr;
        if (int.TryParse(slot, out nr))
            spPlcNr.Value = Math.Max(spPlcNr.Minimum, Math.Min(spPlcNr.Maximum, nr));
    }

    private void ArrangeRows()
    {
        bool accessPoint = mode == S7ConnMode.Ethernet;
        bool cpuType = mode != S7ConnMode.TcpIpS71x00 && target == hf.S7isoonTCP;
        int y = 3;
        y = Row(lbDest, txDest, true, y);
        y = Row(lbAccessPoint, txAccessPoint, accessPoint, y);
        y = Row(lbPlcNr, spPlcNr, true, y);
        y = Row(lbCpuType, cbCpuType, cpuType, y);
        btDescription.Location = new Point(inputLeft, y + 2);
        btConfig.Location = new Point(btDescription.Right + 6, y + 2);
        int height = btDescription.Bottom + 3;
        if (Height != height)
        {
            Height = height;
            ControlChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    private int Row(Label label, Control input, bool visible, int y)
    {
        label.Visible = input.Visible = visible;
        if (!visible)
            return y;
        label.SetBounds(3, y + 3, Math.Max(10, inputLeft - 6), 20);
        input.SetBounds(inputLeft, y, 160, 20);
        return y + 26;
    }
}
