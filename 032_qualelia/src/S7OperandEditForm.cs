/*
 * Dialog that builds one S7 operand address from an area list, an optional data-block sub-list,
 * spin boxes for the byte, bit and data-block addresses, and a data-type combo box, all kept in
 * step with a typed operand name. Data moves in two directions through the single operand object.
 * Typing a name calls operand.SetName, and FillEditPanel then copies the parsed operand into the
 * controls. Changing a list or spin box runs FillS7Operand, which rebuilds the operand from the
 * controls and writes its name back into the text box. The updating flag is raised around every
 * change the code makes to a control, so the handlers don't start the opposite direction. OK
 * either returns the edited operand or, in insert mode, hands it to the OperandTarget and moves on
 * to the next address.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;

using qualelia.Client.IoManager;

internal class S7OperandEditForm : Form
{
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// One-shot delay: the data-type box's Enter and DropDownClosed events enable it, and its first
    /// tick disables it, so the length text is selected only after those events have been handled.
    /// </summary>
    private Timer timer1;
    private S7CPUType cpuType;
    private bool insertMode;
    private S7Operand operand;
    private DataTypeMode dataTypeMode;
    /// <summary>
    /// Passed to operand.ListDataTypes whenever the data-type list is rebuilt.
    /// </summary>
    private bool checkByteSize;
    private Label label1;
    private TextBox tbOperand;
    private ListBox listOperand;
    private ListBox listDBOperand;
    private Label label2;
    private Label lbAddress;
    private Label lbDBOperand;
    private Label lbDBAddress;
    private Label lbDBBitNr;
    private Label lbBitNr;
    private Button btOk;
    private Button btCancel;
    private ComboBox cbDataType;
    private Label label3;
    private Label lbBitPoint;
    private Label lbDBBitPoint;
    private NumericUpDown spAddress;
    private NumericUpDown spDBAddress;
    private NumericUpDown spBitNr;
    private NumericUpDown spDBBitNr;
    /// <summary>
    /// Receives each operand confirmed with OK in insert mode.
    /// </summary>
    private OperandTarget target;
    /// <summary>
    /// Every area of the current CPU family, both parents and data-block children; listOperand
    /// shows only the entries without a parent.
    /// </summary>
    private List<S7OpTypes.OpType> opTypes;
    /// <summary>
    /// Parent whose children currently fill listDBOperand; null makes the next SetDBOpType call
    /// refill the list.
    /// </summary>
    private S7OpTypes.OpType currentDBOpType;
    /// <summary>
    /// While true, the list, spin-box and text handlers return at once, so that changes made by
    /// code are not read back into the operand.
    /// </summary>
    private bool updating;

    public S7OperandEditForm(OperandTarget target)
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        // S7_300_400 is the default until CPUType is set; the setter also passes the type to the
        // operand.
        cpuType = S7CPUType.S7_300_400;
        this.target = target;
        insertMode = true;
        operand = new S7Operand("",cpuType);
        // Areas must be listed before FillEditPanel runs, because it selects the operand's area in
        // listOperand.
        FillOpTypes();
        // Set before FillEditPanel because FillDataTypes uses the mode to decide whether OK is
        // enabled.
        DataTypeMode = DataTypeMode.Auto;
        FillEditPanel();
        FormBorderStyle = FormBorderStyle.FixedDialog;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // components owns timer1, so disposing it releases the timer together with the form.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S7OperandEditForm));
        this.label1 = new System.Windows.Forms.Label();
        this.tbOperand = new System.Windows.Forms.TextBox();
        this.listOperand = new System.Windows.Forms.ListBox();
        this.listDBOperand = new System.Windows.Forms.ListBox();
        this.label2 = new System.Windows.Forms.Label();
        this.lbAddress = new System.Windows.Forms.Label();
        this.lbDBOperand = new System.Windows.Forms.Label();
        this.lbDBAddress = new System.Windows.Forms.Label();
        this.lbDBBitNr = new System.Windows.Forms.Label();
        this.lbBitNr = new System.Windows.Forms.Label();
        this.btOk = new System.Windows.Forms.Button();
        this.btCancel = new System.Windows.Forms.Button();
        this.cbDataType = new System.Windows.Forms.ComboBox();
        this.label3 = new System.Windows.Forms.Label();
        this.lbBitPoint = new System.Windows.Forms.Label();
        this.lbDBBitPoint = new System.Windows.Forms.Label();
        this.spAddress = new System.Windows.Forms.NumericUpDown();
        this.spDBAddress = new System.Windows.Forms.NumericUpDown();
        this.spBitNr = new System.Windows.Forms.NumericUpDown();
        this.spDBBitNr = new System.Windows.Forms.NumericUpDown();
        timer1 = new Timer(components);
        ((System.ComponentModel.ISupportInitialize)(this.spAddress)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spDBAddress)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spBitNr)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spDBBitNr)).BeginInit();
        this.SuspendLayout();
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // tbOperand
        // 
        resources.ApplyResources(this.tbOperand, "tbOperand");
        this.tbOperand.Name = "tbOperand";
        this.tbOperand.TextChanged += new System.EventHandler(this.tbOperand_TextChanged);
        // 
        // listOperand
        // 
        resources.ApplyResources(this.listOperand, "listOperand");
        this.listOperand.Name = "listOperand";
        this.listOperand.SelectedIndexChanged += new System.EventHandler(this.listOperand_SelectedIndexChanged);
        // 
        // listDBOperand
        // 
        resources.ApplyResources(this.listDBOperand, "listDBOperand");
        this.listDBOperand.Name = "listDBOperand";
        this.listDBOperand.SelectedIndexChanged += new System.EventHandler(this.listOperand_SelectedIndexChanged);
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // lbAddress
        // 
        resources.ApplyResources(this.lbAddress, "lbAddress");
        this.lbAddress.Name = "lbAddress";
        // 
        // lbDBOperand
        // 
        resources.ApplyResources(this.lbDBOperand, "lbDBOperand");
        this.lbDBOperand.Name = "lbDBOperand";
        // 
        // lbDBAddress
        // 
        resources.ApplyResources(this.lbDBAddress, "lbDBAddress");
        this.lbDBAddress.Name = "lbDBAddress";
        // 
        // lbDBBitNr
        // 
        resources.ApplyResources(this.lbDBBitNr, "lbDBBitNr");
        this.lbDBBitNr.Name = "lbDBBitNr";
        // 
        // lbBitNr
        // 
        resources.ApplyResources(this.lbBitNr, "lbBitNr");
        this.lbBitNr.Name = "lbBitNr";
        // 
        // btOk
        // 
        resources.ApplyResources(this.btOk, "btOk");
        this.btOk.Name = "btOk";
        this.btOk.Click += new System.EventHandler(this.btOk_Click);
        // 
        // btCancel
        // 
        resources.ApplyResources(this.btCancel, "btCancel");
        this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btCancel.Name = "btCancel";
        this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
        // 
        // cbDataType
        // 
        resources.ApplyResources(this.cbDataType, "cbDataType");
        this.cbDataType.Name = "cbDataType";
        this.cbDataType.SelectedIndexChanged += new System.EventHandler(this.cbDataType_SelectedIndexChanged);
        this.cbDataType.DropDownClosed += new System.EventHandler(this.cbDataType_DropDownClosed);
        this.cbDataType.TextChanged += new System.EventHandler(this.cbDataType_TextChanged);
        this.cbDataType.Enter += new System.EventHandler(this.cbDataType_Enter);
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        // 
        // lbBitPoint
        // 
        resources.ApplyResources(this.lbBitPoint, "lbBitPoint");
        this.lbBitPoint.Name = "lbBitPoint";
        // 
        // lbDBBitPoint
        // 
        resources.ApplyResources(this.lbDBBitPoint, "lbDBBitPoint");
        this.lbDBBitPoint.Name = "lbDBBitPoint";
        // 
        // spAddress
        // 
        resources.ApplyResources(this.spAddress, "spAddress");
        this.spAddress.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
        this.spAddress.Name = "spAddress";
        this.spAddress.ValueChanged += new System.EventHandler(this.spAddress_ValueChanged);
        // 
        // spDBAddress
        // 
        resources.ApplyResources(this.spDBAddress, "spDBAddress");
        this.spDBAddress.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
        this.spDBAddress.Name = "spDBAddress";
        this.spDBAddress.ValueChanged += new System.EventHandler(this.spAddress_ValueChanged);
        // 
        // spBitNr
        // 
        resources.ApplyResources(this.spBitNr, "spBitNr");
        this.spBitNr.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
        this.spBitNr.Name = "spBitNr";
        this.spBitNr.ValueChanged += new System.EventHandler(this.spAddress_ValueChanged);
        // 
        // spDBBitNr
        // 
        resources.ApplyResources(this.spDBBitNr, "spDBBitNr");
        this.spDBBitNr.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
        this.spDBBitNr.Name = "spDBBitNr";
        this.spDBBitNr.ValueChanged += new System.EventHandler(this.spAddress_ValueChanged);
        // 
        // timer1
        // 
        timer1.Interval = 10;
        timer1.Tick += new System.EventHandler(this.timer1_Tick);
        // 
        // S7OperandEditForm
        // 
        this.AcceptButton = this.btOk;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.btCancel;
        this.Controls.Add(this.lbDBBitNr);
        this.Controls.Add(this.spDBBitNr);
        this.Controls.Add(this.spBitNr);
        this.Controls.Add(this.spDBAddress);
        this.Controls.Add(this.spAddress);
        this.Controls.Add(this.lbDBBitPoint);
        this.Controls.Add(this.lbBitPoint);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.lbBitNr);
        this.Controls.Add(this.lbDBAddress);
        this.Controls.Add(this.lbDBOperand);
        this.Controls.Add(this.lbAddress);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.tbOperand);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.cbDataType);
        this.Controls.Add(this.btCancel);
        this.Controls.Add(this.btOk);
        this.Controls.Add(this.listDBOperand);
        this.Controls.Add(this.listOperand);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "S7OperandEditForm";
        this.ShowInTaskbar = false;
        ((System.ComponentModel.ISupportInitialize)(this.spAddress)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spDBAddress)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spBitNr)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spDBBitNr)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion

    /// <summary>
    /// True, the constructor default, keeps the dialog open after OK so several operands can be
    /// added in a row; false makes OK and Cancel set DialogResult instead.
    /// </summary>
    public bool InsertMode
    {
        get {
            return insertMode;
        }
        set {
            insertMode = value;
        }
    }

    public S7CPUType CPUType
    {
        get {
            return cpuType;
        }
        set {
            // Order matters: the operand gets the new type first, then the area list is rebuilt
            // (clearing currentDBOpType), and the controls are refreshed last from the operand.
            cpuType = value;
            operand.SetCpuType(value);
            FillOpTypes();
            FillEditPanel();
        }
    }

    public bool CheckByteSize
    {
        get {
            return checkByteSize;
        }
        set {
            checkByteSize = value;
        }
    }

    /// <summary>
    /// Setting the mode only stores it; it takes effect on the next refresh, where it decides which
    /// area sizes enable OK and which data-block entry is preselected.
    /// </summary>
    public
    DataTypeMode DataTypeMode
    {
        get {
            return dataTypeMode;
        }
        set {
            dataTypeMode = value;
        }
    }
    public S7Operand Operand
    {
        get {
            return operand;
        }
    }

    /// <summary>
    /// Copies name and data type from source into the dialog's own operand and shows the localized
    /// name.
    /// </summary>
    public void InitializeDialog(S7Operand source)
    {
        operand.SetName(source.GetName());            //Operand übernimmt die strukturierte Variable
        operand.SetDataType(source.GetDataType());
        string name = operand.GetLocalizedName(); //lokalisiert die Variable

        // Assigning new text goes through tbOperand_TextChanged, which re-parses the name and
        // refreshes the panel; identical text raises no event, so the panel is refreshed directly.
        if (tbOperand.Text != name)
        {
            tbOperand.Text = name;                 //Text in das TextFeld schreiben
        }
        else
            FillEditPanel();
    }

    /// <summary>Lists the areas of the CPU family (the data block entries go to the DB list when their block is chosen).</summary>
    private void FillOpTypes()
    {
        // Only entries without a parent go into listOperand; their children are added to the DB
        // list later by SetDBOpType.
        opTypes = S7OpTypes.ForCpu(cpuType);
        currentDBOpType = null;
        listOperand.Items.Clear();
        foreach (S7OpTypes.OpType op in opTypes)
            if (op.GetParent() == null)
                listOperand.Items.Add(op);
    }

    #region EDIT EVENTS
    private void tbOperand_TextChanged(object sender, System.EventArgs e)
    {
        if (updating)
            return;

        // Parses the typed name into the operand, and FillEditPanel then moves the list selections
        // and spin values to match.
        operand.SetName(tbOperand.Text);
        FillEditPanel();
    }

    /// <summary>
    /// Shared by listOperand and listDBOperand. The layout is updated first because FillS7Operand
    /// reads which controls are enabled.
    /// </summary>
    private void listOperand_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        if (updating)
            return;
        ShowControlsAccordingToOperand();                          //Ansicht Resize,Enable
        FillS7Operand();                          //S7Operand-Datenfelder neu initalisieren
    }

    /// <summary>
    /// Shared by all four spin boxes; any address or bit change rebuilds the whole operand.
    /// </summary>
    private void spAddress_ValueChanged(object sender, System.EventArgs e)//spAddress, spBitNr, spDBAddress, spDBBitNr
    {
        if (updating)
            return;

        FillS7Operand();                             //S7Operand-Datenfelder neu initalisieren
    }

    private void cbDataType_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        S7OpTypes.DataTypeItem cb = cbDataType.SelectedItem as S7OpTypes.DataTypeItem;
        // String and array types get an editable box so the length in brackets can be typed; every
        // other type can only be picked.
        if (cb != null && (cb.IsString() || cb.IsArray()))
            cbDataType.DropDownStyle = ComboBoxStyle.DropDown;          //Längenangabe editierbar
        else
            cbDataType.DropDownStyle = ComboBoxStyle.DropDownList;      //nur Auswahl

        // The style above is switched even during updates so the edit mode always matches the
        // selected type.
        if (updating) return;

        operand.SetDataTypeAsString(cbDataType.Text);
        SelectDataTypeLength();
    }

    private void cbDataType_DropDownClosed(object sender, System.EventArgs e)
    {
        timer1.Enabled = true;
    }

    private void cbDataType_Enter(object sender, System.EventArgs e)
    {
        timer1.Enabled = true;
    }

    /// <summary>
    /// Disabled before doing its work, so each Enter or DropDownClosed leads to exactly one
    /// selection.
    /// </summary>
    private void timer1_Tick(object sender, System.EventArgs e)
    {
        timer1.Enabled = false;
        SelectDataTypeLength();
    }
    #endregion

    /// <summary>
    /// Selects the digits between the last '[' and the trailing ']' so that typing replaces the
    /// length. Example: "X[12]" has length 5 and '[' at 1, giving SelectionStart 2 and
    /// SelectionLength 5 - 1 - 2 = 2, which covers "12".
    /// </summary>
    private void SelectDataTypeLength()
    {
        if (cbDataType.DropDownStyle == ComboBoxStyle.DropDown && cbDataType.Text.EndsWith("]"))    // Does string end with "]"?
        {
            int pos = cbDataType.Text.LastIndexOf('[');
            if (pos > 0)
            {
                cbDataType.SelectionStart = pos + 1;
                cbDataType.SelectionLength = cbDataType.Text.Length - pos - 2;
            }
        }
    }

    private void cbDataType_TextChanged(object sender, System.EventArgs e)
    {
        if (cbDataType.DropDownStyle == ComboBoxStyle.DropDownList)
            return;// Eingabe ist nur durch Auswahl möglich. Text kann nicht verändert werden.

        if (updating)
            return;

        String text = cbDataType.Text;
        // Only free text typed into the box is checked; a picked item is accepted as it is.
        if (cbDataType.SelectedItem == null)//keine Box-Auswahl
        {
            // dt is the operand's type name without any bracket part, used as the prefix the text
            // must keep.
            String dt = operand.GetDataTypeAsString();
            int pos = dt.IndexOf('[');
            if (pos > 0) dt = dt.Substring(0, pos);

            // Text that no longer starts with the type name is reset to the operand's full type
            // string, with the caret at the end.
            if (!text.StartsWith(dt))
            {
                cbDataType.Text = operand.GetDataTypeAsString(); //Text zurück auf Datentyp des Operanden
                cbDataType.SelectionStart = cbDataType.Text.Length;
                cbDataType.SelectionLength = 0;
            }
            else
            {
                // The bare type name, or a prefix still being typed, is left alone.
                if (text.Length <= dt.Length)
                    return;

                // Anything after the name other than '[' is cut off, leaving just the name.
                if (text[dt.Length] != '[')
                {
                    cbDataType.Text = dt;
                    cbDataType.SelectionStart = dt.Length;
                    cbDataType.SelectionLength = 0;
                }
                else
                {
                    // The length part is reduced to digits followed by one ']'. Example with dt
                    // "X": "X[12a" becomes "X[12]", and "X[12]3" is cut after the first ']' to
                    // "X[12]"; the caret goes before the ']'.
                    String newLength = null;
                    if (!text.EndsWith("]"))
                        newLength = text + "]";
                    for (int i = dt.Length + 1; i < text.Length; i++) //Sonderzeichencheck
                    {
                        if (text[i] == ']')
                        {
                            newLength = text.Substring(0, i + 1);
                            break;
                        }
                        if (!char.IsDigit(text[i]))
                        {
                            newLength = text.Substring(0, i) + "]";
                            break;
                        }
                    }
                    if (newLength != null)
                    {
                        cbDataType.Text = newLength;
                        cbDataType.SelectionStart = newLength.Length - 1;
                        cbDataType.SelectionLength = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills listDBOperand with the children of dbOpType; repeating the call with the same parent
    /// does nothing.
    /// </summary>
    private void SetDBOpType(S7OpTypes.OpType dbOpType)
    {
        if (currentDBOpType == dbOpType) return;

        currentDBOpType = dbOpType;
        // The old selection is restored by position, not by item, after the list is refilled.
        int index = listDBOperand.SelectedIndex;
        listDBOperand.BeginUpdate();
        listDBOperand.Items.Clear();
        foreach (S7OpTypes.OpType op in opTypes)
        {
            if (op.GetParent() == dbOpType)
                listDBOperand.Items.Add(op);
        }
        listDBOperand.SelectedIndex = index;
        listDBOperand.EndUpdate();
    }

    /// <summary>
    /// Shows and limits the controls for the selected area. Size 0 means bit-addressable, so the
    /// bit spin box is enabled except on 5xx CPUs. Size -1 means a data-block parent with its own
    /// sub-list and data-block address.
    /// </summary>
    private void ShowControlsAccordingToOperand()
    {
        S7OpTypes.OpType op = listOperand.SelectedItem as S7OpTypes.OpType;
        if (op != null)
        {
            bool s7 = op.CpuType == S7CPUType.S7_CPU_5xx;

            spBitNr.Enabled = (op.Size == 0) && !s7;              //Bit-Adresse möglich
            listDBOperand.Enabled = (op.Size == -1);                   //DB-Adresse
            if (listDBOperand.Enabled)
                SetDBOpType(op);

            spDBAddress.Enabled = (op.Size == -1);
            lbBitPoint.Visible = (op.Size <= 0 && !s7);

            // Changing Minimum or Maximum can clamp Value and raise ValueChanged, so updating is
            // held during these changes and then restored to its previous state.
            bool bak = updating;
            updating = true;
            // Areas with Id 15 to 19, and every 5xx area, start their address at 1 instead of 0.
            spAddress.Minimum = (op.Id >= 15 && op.Id <= 19 || s7) ? 1 : 0;
            spDBAddress.Maximum = 65535;
            spDBBitNr.Maximum = 7;                               //7 Bit im Byte Max
            spAddress.Maximum = 65535;
            
            if (s7)// CPU Besonderheiten
            {
                // 5xx CPUs get a fixed upper address for each area Id from 32 to 37; other Ids
                // keep 65535.
                switch (op.Id)
                {
                    case 32:	spAddress.Maximum = 24;	break;
                    case 33:	spAddress.Maximum = 16;	break;
                    case 34:	spAddress.Maximum = 27;	break;
                    case 35:	spAddress.Maximum = 8;	break;
                    case 36:	spAddress.Maximum = 2;	break;
                    case 37:	spAddress.Maximum = 16;	break;
                };
            }
            else if (cpuType == S7CPUType.S7_200)
                switch (op.Id)
                {
                    case 0: case 3:
                        spAddress.Maximum = 15;
                        break;
                    case 1: case 4:
                        spAddress.Maximum = 15;
                        break;
                    case 2: case 5://Flags (S) : 0-31
                        spAddress.Maximum = 31;
                        break;
                    case 6: //AIWs
                        spAddress.Maximum = 14;	   //0-14
                        break;
                    case 7: //AQWs
                        spAddress.Maximum = 14;     //0-14
                        break;
                    case 8: //AnalogFlags (AC)
                        spAddress.Maximum = 30;	   //0-30
                        break;
                    case 9: //SMBs
                        spAddress.Maximum = 12;	   //0-12
                        break;
                    case 10: //VBs
                        spAddress.Maximum = 12;	   //0-12
                        break;
                    case 11: //LBs
                        spAddress.Maximum = 28;	   //0-28
                        break;
                    case 28: //HighSpeedCounter
                        spAddress.Maximum = 255;
                        break;
                    case 29: //Pulse
                        spAddress.Maximum = 255;
                        break;
                    default:
                        break;
                }
            else if (cpuType == S7CPUType.Logo)
            {
                // LOGO! limits are chosen by area number; area 132 also widens the data-block bit
                // range to 0-15, and area 131 allows 1023 for names starting with 'S'.
                if (op.Area == 128 || op.Area == 129 || op.Area == 130)			 //LOGO!AI/AQ/I
                    spAddress.Maximum = 255;
                else if (op.Area == 132)											 //LOGO!Analog
                {
                    spAddress.Maximum = 255;
                    spDBAddress.Maximum = 255;
                    spDBBitNr.Maximum = 15;
                }
                else if (op.Area == 131)											 //LOGO!Q/Memory
                    spAddress.Maximum = op.Name[0] == 'S' ? 1023 : 255;
                else if (op.Area == 133 || op.Area == 134)						 //LOGO!V-Memory
                    spAddress.Maximum = 255;
                else																 //Standard Adresse
                    spAddress.Maximum = 65535;
            }
            else
                spAddress.Maximum = 65535;
            updating = bak;
        }
        else
        {
            spBitNr.Enabled = false;
            listDBOperand.Enabled = false;
            spDBAddress.Enabled = false;
            lbBitPoint.Visible = false;

            bool bak = updating;
            updating = true;
            spAddress.Minimum = 0;
            updating = bak;
        }
        if (listDBOperand.Enabled)
        {
            // With nothing chosen in the DB list, entry 0 is preselected for Digital, Dig512 and
            // Technostring modes and entry 1 otherwise, without triggering the handler.
            if (listDBOperand.SelectedItem == null)//Ersten Wert der DBOperanden auswählen
            {
                bool bak = updating;
                updating = true;
                if (dataTypeMode == DataTypeMode.Digital || dataTypeMode == DataTypeMode.Dig512 ||
                    dataTypeMode == DataTypeMode.Technostring)
                    listDBOperand.SelectedIndex = 0;
                else
                    listDBOperand.SelectedIndex = 1;
                updating = bak;
            }

            S7OpTypes.OpType dbop = listDBOperand.SelectedItem as S7OpTypes.OpType;
            spDBBitNr.Enabled = listDBOperand.Enabled && (dbop.Size == 0);             //BitAdresse für DBAdressen
            // The data-block address maximum is rounded down to a multiple of the element size.
            // Example: 65535 with size 4 gives 65535 / 4 * 4 = 65532.
            if (dbop.Size > 0)
            {
                int addr = Convert.ToInt32(spDBAddress.Maximum);
                spDBAddress.Maximum = addr / dbop.Size * dbop.Size;                    //DBAdresse Max_Position
            }
        }
        else
            spDBBitNr.Enabled = false;

        // Each control and its label are visible only while the control is enabled.
        spBitNr.Visible = spBitNr.Enabled;											//Bit Position
        lbBitNr.Visible = spBitNr.Enabled;											//Bit Label
        listDBOperand.Visible = listDBOperand.Enabled;                                           //DB List
        lbDBOperand.Visible = listDBOperand.Enabled;                                           //DB Label
        spDBAddress.Visible = spDBAddress.Enabled;                                           //DB Position
        lbDBAddress.Visible = spDBAddress.Enabled;											//DB Label
        spDBBitNr.Visible = spDBBitNr.Enabled;                                           //DB Bit Position
        lbDBBitNr.Visible = spDBBitNr.Enabled;                                           //DB Bit Label
        lbDBBitPoint.Visible = spDBBitNr.Enabled;											//DB Bit Label
    }

    /// <summary>
    /// Rebuilds the operand from the controls. If no area is selected, it returns with the operand
    /// reset and the text box unchanged.
    /// </summary>
    private void FillS7Operand()
    {
        operand.Reset();//Operand zurücksetzen
        if (listDBOperand.Enabled)
        {
            S7OpTypes.OpType dbop = listDBOperand.SelectedItem as S7OpTypes.OpType;
            if (dbop == null) return;
            // When the DB list is active, the data-block child Id is the operand type, not the
            // parent's.
            operand.SetOperandType(dbop.Id);
        }
        else
        {
            S7OpTypes.OpType op = listOperand.SelectedItem as S7OpTypes.OpType;
            if (op == null) return;
            operand.SetOperandType(op.Id);
        }

        operand.SetAddress(0, GetValue(spAddress));
        // Bit spin boxes need size 0, while the DB list needs size -1, so at most one of the two
        // SetBitNr calls runs.
        if (spBitNr.Enabled)
            operand.SetBitNr(GetValue(spBitNr));
        if (spDBAddress.Enabled)
            operand.SetAddress(1, GetValue(spDBAddress));
        if (spDBBitNr.Enabled)
            operand.SetBitNr(GetValue(spDBBitNr));

        // The generated name is written into the text box without re-parsing, then read back into
        // the operand.
        updating = true;
        operand.UpdateName();
        tbOperand.Text = operand.GetLocalizedName();
        if (!string.IsNullOrEmpty(tbOperand.Text))
            operand.SetName(tbOperand.Text);
        FillDataTypes();
        updating = false;
    }

    /// <summary>
    /// Moves the operand's state into the controls: the area is selected first, and for a
    /// data-block child its parent is selected and the DB list refilled before the child is
    /// selected.
    /// </summary>
    private void FillEditPanel()
    {
        updating = true;

        if (operand.GetOperandType() >= 0)
        {
            // S7OpTypes.All is indexed by operand type Id.
            S7OpTypes.OpType op = S7OpTypes.All[operand.GetOperandType()];
            S7OpTypes.OpType mother = op.GetParent();
            if (mother == null)
                listOperand.SelectedItem = op;
            else
            {
                listOperand.SelectedItem = mother;
                SetDBOpType(mother);
                listDBOperand.SelectedItem = op;
            }
        }
        else
        {
            listOperand.SelectedItem = null;
            listDBOperand.SelectedItem = null;
        }

        ShowControlsAccordingToOperand();
        // Values are clamped to the limits just set. Example: stored address 70000 with maximum
        // 65535 shows 65535, and a value below Minimum shows Minimum.
        spAddress.Value = Math.Min(spAddress.Maximum, Math.Max(spAddress.Minimum, operand.GetAddress(0)));
        if (spBitNr.Enabled)
            spBitNr.Value = Math.Min(spBitNr.Maximum, Math.Max(spBitNr.Minimum, operand.GetBitNr()));
        if (spDBAddress.Enabled)
            spDBAddress.Value = Math.Min(spDBAddress.Maximum, Math.Max(spDBAddress.Minimum, operand.GetAddress(1)));
        if (spDBBitNr.Enabled)
            spDBBitNr.Value = Math.Min(spDBBitNr.Maximum, Math.Max(spDBBitNr.Minimum, operand.GetBitNr()));

        FillDataTypes();                                                                     //Datentypen zum Operanden
        updating = false;
    }

    /// <summary>
    /// Enables OK and keeps the data-type box in line with the operand.
    /// </summary>
    private void FillDataTypes()
    {
        // OK is allowed when a type is chosen and the data type mode accepts this area size: 0 for
        // Digital, 2 for Dig512, 1 for Technostring, or any size in Auto and the other modes.
        btOk.Enabled = operand.GetOperandType() >= 0 &&
            (dataTypeMode == DataTypeMode.Digital ? operand.GetOperandTypeSize() == 0 :
             dataTypeMode == DataTypeMode.Dig512 ? operand.GetOperandTypeSize() == 2 :
             dataTypeMode == DataTypeMode.Technostring ? operand.GetOperandTypeSize() == 1 : true);

        S7OpTypes.DataTypeItem oldTypeObj = cbDataType.SelectedItem as S7OpTypes.DataTypeItem;
        // Typed text that matches no item is parsed, so an edited length such as "[12]" is
        // compared as a type too.
        if (oldTypeObj == null && !String.IsNullOrEmpty(cbDataType.Text))
            oldTypeObj = S7OpTypes.CreateDataTypeItem(cbDataType.Text);

        // The list is rebuilt when there is no usable current type, when its size differs from the
        // area size, for item Ids 8 and 9, or for operand types 28 to 31; otherwise only the
        // operand's type is reselected.
        if (oldTypeObj == null || oldTypeObj.Size != operand.GetOperandTypeSize() ||
            oldTypeObj.Id == 8 || oldTypeObj.Id == 9 ||
            (operand.GetOperandType() > 27 && operand.GetOperandType() < 32))
        {
            cbDataType.BeginUpdate();//Box update start
            cbDataType.Items.Clear();
            int[] operands = operand.ListDataTypes(checkByteSize);
            for (int i = 0; i < operands.Length; i++)
            {
                cbDataType.Items.Add(S7OpTypes.CreateDataTypeItem(operands[i]));
                if (operand.GetDataType() == operands[i])
                    cbDataType.SelectedIndex = cbDataType.Items.Count - 1;
            }
            // Without a match for the operand's data type, the first listed type is chosen.
            if (cbDataType.SelectedIndex < 0) cbDataType.SelectedIndex = 0;

            cbDataType.EndUpdate(); 							// Box update end
        }
        else
            cbDataType.SelectedItem = S7OpTypes.CreateDataTypeItem(operand.GetDataType());
    }

    /// <summary>
    /// Reads a spin box as an int, using the box's Minimum if the conversion throws.
    /// </summary>
    private int GetValue(NumericUpDown spin)
    {
        try
        {
            return Convert.ToInt32(spin.Value);
        }
        catch (Exception) { }

        return Convert.ToInt32(spin.Minimum);
    }

    private void btOk_Click(object sender, System.EventArgs e)
    {
        // Saves the text, including any typed length, as the operand's data type before it is
        // used.
        operand.SetDataTypeAsString(cbDataType.Text);				//Text ins Operand 

        if (insertMode)
        {
            // In insert mode the operand is handed over and advanced to the next address; the new
            // name in the text box re-parses the operand for the next entry while the dialog stays
            // open.
            target.AddOperand(operand);
            operand.AdvanceAddress();          //erhöhe OpAdresse
            tbOperand.Text = operand.GetLocalizedName();
        }
        else
            DialogResult = DialogResult.OK;
    }

    private void btCancel_Click(object sender, System.EventArgs e)
    {
        // Insert mode closes the dialog directly; edit mode ends it with a Cancel result.
        if (insertMode)
            Close();
        else
            DialogResult = DialogResult.Cancel;
    }

    protected override void OnLoad(System.EventArgs e)
    {
        base.OnLoad(e);
        updating = true;
        // Runs once the form loads so that visibility and ranges match the operand, with the
        // handlers held off.
        ShowControlsAccordingToOperand();                             //Fenster Resize,Enables init
        updating = false;
    }

}
