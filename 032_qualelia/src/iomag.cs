/*
 * Provides a dialog that writes a typed value into a HexView, plus two small UI helpers.
 * HexWriteForm parses an offset (hex or decimal, following the owner's ShowHexAddress) and a value
 * typed as one of seven numeric kinds, turns the value into BitConverter bytes and passes both to
 * owner.RaiseWriteData; SetData fills the two fields in the other direction. Switching the type or
 * the hex/decimal radio buttons round-trips the current text through bytes so the same value is
 * shown in the new form. ComboItem pairs display text with an integer and a tag, and
 * LabelWithHeader paints a system icon beside one or two paragraphs of text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

public class HexWriteForm : Form
{
	private Label lbOffset;
	private Label label2;
	private Panel panel1;
	private Panel panel2;
	private TextBox tbOffset;
	private TextBox tbData;
	private RadioButton rbDec;
	private Button btOk;
	private Button btApply;
	private Button btCancel;
	private RadioButton rbByte;
	private RadioButton rbUWord;
	private RadioButton rbWord;
	private RadioButton rbDword;
	private RadioButton rbUDword;
	private RadioButton rbFloat;
	private RadioButton rbHex;
	private System.ComponentModel.Container components;
	private Label lbHex;
	private RadioButton rbDouble;
	/// <summary>
	/// The HexView that receives written data and decides whether offsets are hex; the constructor
	/// reads it through UpdateHexLabel, so it must not be null there.
	/// </summary>
	private HexView owner = null;
	/// <summary>
	/// True while the value field is read and shown in hex; starts true to match rbHex being
	/// checked, and changes only in rbDec_CheckedChanged or briefly inside rbType_CheckedChanged.
	/// </summary>
	private bool hexMode = true;
	public HexWriteForm(HexView owner)
	{
		InitializeComponent();
		this.owner = owner;   
		UpdateHexLabel();
	}

	protected override void Dispose(bool disposing )
	{
		if( disposing )
		{
			if (components != null)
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
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HexWriteForm));
		this.lbOffset = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.panel1 = new System.Windows.Forms.Panel();
		this.rbFloat = new System.Windows.Forms.RadioButton();
		this.rbUDword = new System.Windows.Forms.RadioButton();
		this.rbDword = new System.Windows.Forms.RadioButton();
		this.rbWord = new System.Windows.Forms.RadioButton();
		this.rbUWord = new System.Windows.Forms.RadioButton();
		this.rbByte = new System.Windows.Forms.RadioButton();
		this.panel2 = new System.Windows.Forms.Panel();
		this.rbHex = new System.Windows.Forms.RadioButton();
		this.rbDec = new System.Windows.Forms.RadioButton();
		this.tbOffset = new System.Windows.Forms.TextBox();
		this.tbData = new System.Windows.Forms.TextBox();
		this.btOk = new System.Windows.Forms.Button();
		this.btApply = new System.Windows.Forms.Button();
		this.btCancel = new System.Windows.Forms.Button();
		this.lbHex = new System.Windows.Forms.Label();
		this.rbDouble = new System.Windows.Forms.RadioButton();
		this.panel1.SuspendLayout();
		this.panel2.SuspendLayout();
		this.SuspendLayout();
		// 
		// lbOffset
		// 
		resources.ApplyResources(this.lbOffset, "lbOffset");
		this.lbOffset.Name = "lbOffset";
		// 
		// label2
		// 
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		// 
		// panel1
		// 
		this.panel1.Controls.Add(this.rbDouble);
		this.panel1.Controls.Add(this.rbFloat);
		this.panel1.Controls.Add(this.rbUDword);
		this.panel1.Controls.Add(this.rbDword);
		this.panel1.Controls.Add(this.rbWord);
		this.panel1.Controls.Add(this.rbUWord);
		this.panel1.Controls.Add(this.rbByte);
		resources.ApplyResources(this.panel1, "panel1");
		this.panel1.Name = "panel1";
		// 
		// rbFloat
		// 
		resources.ApplyResources(this.rbFloat, "rbFloat");
		this.rbFloat.Name = "rbFloat";
		this.rbFloat.CheckedChanged += new System.EventHandler(this.rbType_CheckedChanged);
		// 
		// rbUDword
		// 
		resources.ApplyResources(this.rbUDword, "rbUDword");
		this.rbUDword.Name = "rbUDword";
		this.rbUDword.CheckedChanged += new System.EventHandler(this.rbType_CheckedChanged);
		// 
		// rbDword
		// 
		this.rbDword.Checked = true;
		resources.ApplyResources(this.rbDword, "rbDword");
		this.rbDword.Name = "rbDword";
		this.rbDword.TabStop = true;
		this.rbDword.CheckedChanged += new System.EventHandler(this.rbType_CheckedChanged);
		// 
		// rbWord
		// 
		resources.ApplyResources(this.rbWord, "rbWord");
		this.rbWord.Name = "rbWord";
		this.rbWord.CheckedChanged += new System.EventHandler(this.rbType_CheckedChanged);
		// 
		// rbUWord
		// 
		resources.ApplyResources(this.rbUWord, "rbUWord");
		this.rbUWord.Name = "rbUWord";
		this.rbUWord.CheckedChanged += new System.EventHandler(this.rbType_CheckedChanged);
		// 
		// rbByte
		// 
		resources.ApplyResources(this.rbByte, "rbByte");
		this.rbByte.Name = "rbByte";
		this.rbByte.CheckedChanged += new System.EventHandler(this.rbType_CheckedChanged);
		// 
		// panel2
		// 
		this.panel2.Controls.Add(this.rbHex);
		this.panel2.Controls.Add(this.rbDec);
		resources.ApplyResources(this.panel2, "panel2");
		this.panel2.Name = "panel2";
		// 
		// rbHex
		// 
		this.rbHex.Checked = true;
		resources.ApplyResources(this.rbHex, "rbHex");
		this.rbHex.Name = "rbHex";
		this.rbHex.TabStop = true;
		// 
		// rbDec
		// 
		resources.ApplyResources(this.rbDec, "rbDec");
		this.rbDec.Name = "rbDec";
		this.rbDec.CheckedChanged += new System.EventHandler(this.rbDec_CheckedChanged);
		// 
		// tbOffset
		// 
		resources.ApplyResources(this.tbOffset, "tbOffset");
		this.tbOffset.Name = "tbOffset";
		// 
		// tbData
		// 
		resources.ApplyResources(this.tbData, "tbData");
		this.tbData.Name = "tbData";
		// 
		// btOk
		// 
		resources.ApplyResources(this.btOk, "btOk");
		this.btOk.Name = "btOk";
		this.btOk.Click += new System.EventHandler(this.btOk_Click);
		// 
		// btApply
		// 
		resources.ApplyResources(this.btApply, "btApply");
		this.btApply.Name = "btApply";
		this.btApply.Click += new System.EventHandler(this.btApply_Click);
		// 
		// btCancel
		// 
		this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		resources.ApplyResources(this.btCancel, "btCancel");
		this.btCancel.Name = "btCancel";
		this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
		// 
		// lbHex
		// 
		resources.ApplyResources(this.lbHex, "lbHex");
		this.lbHex.Name = "lbHex";
		// 
		// rbDouble
		// 
		resources.ApplyResources(this.rbDouble, "rbDouble");
		this.rbDouble.Name = "rbDouble";
		// 
		// HexWriteForm
		// 
		this.AcceptButton = this.btOk;
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = this.btCancel;
		this.Controls.Add(this.tbOffset);
		this.Controls.Add(this.lbHex);
		this.Controls.Add(this.btCancel);
		this.Controls.Add(this.btApply);
		this.Controls.Add(this.btOk);
		this.Controls.Add(this.tbData);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.lbOffset);
		this.Controls.Add(this.panel2);
		this.Controls.Add(this.panel1);
		this.Name = "HexWriteForm";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.panel1.ResumeLayout(false);
		this.panel1.PerformLayout();
		this.panel2.ResumeLayout(false);
		this.panel2.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	#endregion

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad (e);		
	}

    #region event handlers

    /// <summary>
    /// Closes even when ApplyData returned early on a bad offset or value, after its message box
    /// has been shown.
    /// </summary>
    private void btOk_Click(object sender, System.EventArgs e)
	{
		ApplyData();
		Close();		
	}

	private void btApply_Click(object sender, System.EventArgs e)
	{
		ApplyData();
	}

	private void btCancel_Click(object sender, System.EventArgs e)
	{
		Close();				
	}
    #endregion

    /// <summary>
    /// Widths in bytes: Byte 1, UWord and Word 2, UDword, Dword and Float 4, Double 8; the U
    /// variants are unsigned.
    /// </summary>
    private enum DataType
	{
		Byte,
		UWord,
		Word,
		UDword,
		Dword,
		Float,
		Double,
	}

	/// <summary>
	/// Starts as Dword to agree with rbDword being checked.
	/// </summary>
	private DataType dataType = DataType.Dword;
	
	/// <summary>
	/// Reads the offset first, then the value; either failure returns before RaiseWriteData, so no
	/// write is raised.
	/// </summary>
	private void ApplyData()
	{
		int offset = 0;
		try
		{
			// The offset base follows the owner, not the hex/decimal radio buttons: with
			// ShowHexAddress, "1A" gives 26.
			if (owner.ShowHexAddress)
				offset = int.Parse(tbOffset.Text,System.Globalization.NumberStyles.HexNumber);
			else
                offset = int.Parse(tbOffset.Text);
		}
		catch(Exception exc)
		{
			MessageBox.Show(exc.Message);
			return;
		}

		byte[] data = TextToBytes(tbData.Text, dataType);
		// Null comes from empty text or a parse error, so such a value field writes nothing.
		if(data == null)
			return;

        if (owner != null)
            owner.RaiseWriteData(offset, data);
	}

	#region external interface

	/// <summary>
	/// Inverse of ApplyData: offset 255 shows as "000000FF" when the owner uses hex addresses. data
	/// must hold at least as many bytes as the current type, since BitConverter reads from index 0.
	/// </summary>
	public void SetData(int offset, byte[] data)
	{
		tbOffset.Text = owner.ShowHexAddress ? offset.ToString("X8") : offset.ToString();
		tbData.Text = BytesToText(data,dataType);
    }

    #endregion

    #region text conversion functions

    /// <summary>
    /// Returns an empty string for null data. In hex mode integer types print zero-padded to two
    /// digits per byte, e.g. Word -2 gives "FFFE".
    /// </summary>
    private string BytesToText(byte[] data, DataType type)
	{
		if(data == null)
			return "";
		switch(type)
		{
			case DataType.Byte: 
			{
                byte c = data[0];
                return c.ToString(IsHex ? "X2" : "d");
			}
			case DataType.UWord:
			{
				ushort val = BitConverter.ToUInt16(data,0);
				return val.ToString(IsHex ? "X4" : "d");
			}
			case DataType.Word: 
			{
				short val = BitConverter.ToInt16(data,0);
				return val.ToString(IsHex ? "X4" : "d");
			}
			case DataType.UDword:
			{
				uint val = BitConverter.ToUInt32(data,0);
				return val.ToString(IsHex ? "X8" : "d");
			}
			case DataType.Dword: 
			{
				int val = BitConverter.ToInt32(data,0);
				return val.ToString(IsHex ? "X8" : "d");
			}			
			case DataType.Float: 
			case DataType.Double:
			{
				// In hex, floating types show every byte of the array from last to first, which on
				// a little-endian machine is the IEEE bit pattern: bytes 00 00 80 3F give
				// "3F800000".
				if(IsHex)
				{
					string headString = "";
					for (int i = data.Length-1; i >= 0; i--)
						headString += data[i].ToString("X2");
					return headString;
				}
				if (type == DataType.Double)
					return BitConverter.ToDouble(data,0).ToString();
				return BitConverter.ToSingle(data,0).ToString();
			}			
			default:
				return "";
		}		
	}

	/// <summary>
	/// Returns null on empty text or on a parse error, after a message box. Parsing reads
	/// tbData.Text itself; the text argument is only checked for being empty.
	/// </summary>
	private byte[] TextToBytes(string text, DataType type)
	{
		if(text == "")
			return null;
		try
		{
			System.Globalization.NumberStyles ns = IsHex ? System.Globalization.NumberStyles.HexNumber : System.Globalization.NumberStyles.Number;
			if(IsHex)
			{
				ulong val;
				// The minus sign is removed, the rest parsed as a hex long and negated, giving
				// two's complement: "-FF" as Dword becomes -255, bytes 01 FF FF FF.
				if (this.tbData.Text.IndexOf("-") != -1)
                    val = (ulong) -long.Parse(this.tbData.Text.Replace("-", ""), ns);
				else  
					val = ulong.Parse(this.tbData.Text,ns);
				switch(type)
				{
					case DataType.Byte: 
					{
						var value = (byte) val;
						return new byte[] { value };
					}
					case DataType.UWord: 
						return BitConverter.GetBytes((ushort) val);
					case DataType.Word: 
						return BitConverter.GetBytes((short) val);
					case DataType.UDword: 
						return BitConverter.GetBytes((uint) val);
					case DataType.Dword: 
						return BitConverter.GetBytes((int) val);
					// Hex input for Float is taken as the raw 32-bit pattern, so "3F800000" stores
					// 1.0, not the number 0x3F800000.
					case DataType.Float: 
						return BitConverter.GetBytes((uint) val);
					case DataType.Double:
					{
						return BitConverter.GetBytes(val);
					}
				}
			}
			else
			{
				// Decimal input goes through double; casts to integer types drop the fraction
				// toward zero, so "12.9" as Byte stores 12.
				double val = double.Parse(this.tbData.Text,System.Globalization.NumberStyles.Float);
				switch(type)
				{
					case DataType.Byte:
					{
						var value = (byte) val;
						return new byte[] { value };
					}
					case DataType.UWord: 
						return BitConverter.GetBytes((ushort) val);
					case DataType.Word: 
						return BitConverter.GetBytes((short) val);
					case DataType.UDword: 
						return BitConverter.GetBytes((uint) val);
					case DataType.Dword: 
						return BitConverter.GetBytes((int) val);
					case DataType.Float: 
						return BitConverter.GetBytes((float) val);
					case DataType.Double:
					{
						return BitConverter.GetBytes(val);
					}
				}
			}
		}
		catch(Exception exc)
		{
			MessageBox.Show(exc.Message);
			return null;
		}
		// After a parse error the caller gets null, so nothing is written; otherwise eight zero
		// bytes, enough for any type.
		return new byte[8];
	}

	#endregion

	#region eventhandler

	/// <summary>
	/// Runs for each wired type button whose Checked changes, so usually twice per click. In hex
	/// mode the text is parsed with the old type and shown as decimal, then parsed with the new
	/// type and shown in hex again: Dword "000000FF" becomes "255", then with Byte selected "FF".
	/// </summary>
	private void rbType_CheckedChanged(object sender, System.EventArgs e)
	{
		// Saved because hexMode is forced false midway, so IsHex makes the middle conversions work
		// in decimal before the mode is restored.
		bool oIgnoreCB = hexMode;
		if(hexMode)
		{
			byte[] res = TextToBytes(tbData.Text,dataType);
			hexMode = false;
			tbData.Text = BytesToText(res,dataType);
		}

		// Anything not matched falls through to Float.
		if(rbByte.Checked)
			dataType = DataType.Byte;
		else if(rbUWord.Checked)
			dataType = DataType.UWord;
		else if(rbWord.Checked)
			dataType = DataType.Word;
		else if(rbUDword.Checked)
			dataType = DataType.UDword;
		else if(rbDword.Checked)
			dataType = DataType.Dword;
		else if(rbDouble.Checked)
			dataType = DataType.Double;
		else 
			dataType = DataType.Float;

		byte[] text = TextToBytes(tbData.Text,dataType);
		hexMode = oIgnoreCB;
		tbData.Text = BytesToText(text,dataType);
	}

	/// <summary>
	/// Wired only to rbDec, but fires both when it becomes checked and unchecked; the guard skips
	/// the call when the mode already matches. Text is parsed in the old base and shown in the new
	/// one: "FF" as Dword becomes "255".
	/// </summary>
	private void rbDec_CheckedChanged(object sender, System.EventArgs e)
	{	
		if(hexMode == rbHex.Checked)
			return;
		try
		{
			byte[] res = TextToBytes(tbData.Text,dataType);
			hexMode = rbHex.Checked;
			tbData.Text = BytesToText(res,dataType);
		}
		catch
		{
			tbData.Text = "0";			
		}
		// Set again so the mode still changes when conversion threw and the field was reset to
		// "0".
		hexMode = rbHex.Checked;
	}

	private bool IsHex 
	{
		get {return hexMode;}
	}

	#endregion

	/// <summary>
	/// Shows lbHex only when the owner uses hex addresses; running it again after that setting
	/// changes keeps the label in step.
	/// </summary>
	public void UpdateHexLabel()
	{
		lbHex.Visible = owner.ShowHexAddress;
	}
}

/// <summary>
/// Holds display text with an integer and an arbitrary tag; ToString returns the text, so list
/// controls show it.
/// </summary>
public class ComboItem
{
	private int value;
    private string text;
	private object tag;
	public ComboItem()
	{
	}
	/// <summary>
	/// Text-only items get Value -1; the parameterless constructor leaves Text null and Value 0.
	/// </summary>
	public ComboItem(string text) : this(text,-1,null)
	{
	}
	public ComboItem(string text,int value) : this(text,value,null)
	{
	}
	public ComboItem(string text,int value,object tag)
	{
        this.text = text;
        this.value = value;
        this.tag = tag;
	}
	public string Text
	{
		get {return text;}
		set {text = value;}
	}
	public int Value
	{
		get {return this.value;}
		set {this.value = value;}
	}
	public object Tag
	{
		get {return tag;}
		set {tag = value;}
	}
	
	public override string ToString()
	{
		return Text;
	}
	/// <summary>
	/// Copies text, value and the tag reference, so both items share one tag object.
	/// </summary>
	public object Clone()
	{
		return new ComboItem(Text,Value,Tag);
	}
}

/// <summary>
/// An icon + text control
/// </summary>
/// <remarks>
/// Use this control instead of icon and caption text where single line captions are allowed.
/// </remarks>
public class LabelWithHeader : System.Windows.Forms.Control
{
    private InfoIconType iconType = InfoIconType.Information;
    private string secondText = "";

    /// <summary>
    /// Converts another text conent control into a LabelWithHeader.
    /// </summary>
    /// <param name="oldControl">The old control.</param>
    public static LabelWithHeader FromControl(Control oldControl)
    {
        // Copies location, size, tab index, anchor, dock and text, then swaps the controls in the
        // parent and disposes the old one. oldControl must have a parent, and the new label is
        // added at the end of the parent's collection rather than at the old index.
        LabelWithHeader label = new LabelWithHeader();
        label.Location = oldControl.Location;
        label.Size = oldControl.Size;
        label.TabIndex = oldControl.TabIndex;
        label.Anchor = oldControl.Anchor;
        label.Dock = oldControl.Dock;
        label.Text = oldControl.Text;
        Control ehParent = oldControl.Parent;
        ehParent.Controls.Remove(oldControl);
        ehParent.Controls.Add(label);
        oldControl.Dispose();
        return label;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LabelWithHeader"/> class.
    /// </summary>
    public LabelWithHeader()
    {
        // UserPaint with double buffering lets OnPaint draw everything without flicker, and
        // ResizeRedraw repaints on resize because icon and text are centred on the height.
        SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer,
                true);
    }

    /// <summary>
    /// Paint routine sequence
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        base.OnPaint(e);
        System.Drawing.Icon c = CurrentIcon;
        // The icon is centred vertically: at the default height 80 a 32-pixel icon is drawn at y =
        // 24.
        e.Graphics.DrawIcon(CurrentIcon, ClientRectangle.Left, Height / 2 - c.Height / 2);

        string strCompleteText = Text;
        // A non-empty SecondText is added after one blank line.
        if (SecondText.Length != 0)
            strCompleteText += System.Environment.NewLine + System.Environment.NewLine + SecondText;
        using (System.Drawing.StringFormat sf = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericDefault))
        {
            sf.Alignment = System.Drawing.StringAlignment.Near;
            sf.LineAlignment = System.Drawing.StringAlignment.Center;
            // Text starts 40 pixels in, leaving a fixed gutter for the icon, and is centred
            // vertically in the remaining area.
            System.Drawing.RectangleF rc2 = new System.Drawing.RectangleF(40, 0, this.ClientSize.Width - 40, this.ClientSize.Height);
            e.Graphics.DrawString(strCompleteText, this.Font, System.Drawing.SystemBrushes.ControlText, rc2, sf);
        }
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        // Text is drawn by OnPaint, so a change has to request a repaint.
        Invalidate();
    }
    protected override System.Drawing.Size DefaultSize
    {
        get { return new System.Drawing.Size(300, 80); }
    }

    /// <summary>
    /// Gets/sets the type of icon which is shown in front of the header.
    /// </summary>
    [Category("Appearance"), Description("Indicates the type of icon to show next to the information box."), DefaultValue(typeof(InfoIconType), "Information")]
    public InfoIconType IconType
    {
        get { return iconType; }
        set { iconType = value; Invalidate(); }
    }

    /// <summary>
    /// Gets/sets a second paragraph of text.
    /// </summary>
    [Category("Appearance"), Localizable(true), Description("A second paragraph of text to display."), DefaultValue("")]
    public string SecondText
    {
        get { return secondText; }
        set { secondText = value; Invalidate(); }
    }
    /// <summary>
    /// Maps IconType to a system icon; Information and any unmatched value take the default branch.
    /// </summary>
    private System.Drawing.Icon CurrentIcon
    {
        get
        {
            switch (IconType)
            {
                case InfoIconType.Application:
                    return SystemIcons.Application;
                case InfoIconType.Error:
                    return SystemIcons.Error;
                case InfoIconType.Question:
                    return SystemIcons.Question;
                case InfoIconType.Warning:
                    return SystemIcons.Warning;
                default:
                    return SystemIcons.Information;
            }

        }
    }
}
