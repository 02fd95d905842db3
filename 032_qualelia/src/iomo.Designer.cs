using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using qualelia.Utility;
using DevExpress.XtraEditors;

partial class GainOffsetForm
{
	private Label label1;
	private Label label2;
	private Label label3;
	private Label label4;
	private Panel panel1;
	private ScalingPictureBox pictureBox1;
	private TextBox tbX1;
	private TextBox tbX2;
	private TextBox tbY1;
	private TextBox tbY2;
	private Button btOk;
	private Button btCancel;
	private iocbap channel;
	private ErrorProvider errorProvider1;
	private ErrorProvider errorProvider2;
	private CheckBox ckSym;

	void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GainOffsetForm));
		this.tbX1 = new System.Windows.Forms.TextBox();
		this.tbX2 = new System.Windows.Forms.TextBox();
		this.tbY1 = new System.Windows.Forms.TextBox();
		this.tbY2 = new System.Windows.Forms.TextBox();
		this.label1 = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.label3 = new System.Windows.Forms.Label();
		this.label4 = new System.Windows.Forms.Label();
		this.btOk = new System.Windows.Forms.Button();
		this.btCancel = new System.Windows.Forms.Button();
		this.panel1 = new System.Windows.Forms.Panel();
		this.ckSym = new System.Windows.Forms.CheckBox();
		this.pictureBox1 = new ScalingPictureBox();
		this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
		this.errorProvider2 = new System.Windows.Forms.ErrorProvider(this.components);
		this.panel1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.errorProvider1).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.errorProvider2).BeginInit();
		this.SuspendLayout();
		// 
		// tbX1
		// 
		resources.ApplyResources(this.tbX1, "tbX1");
		this.tbX1.Name = "tbX1";
		this.tbX1.Validating += new System.ComponentModel.CancelEventHandler(this.tb_Validating);
		// 
		// tbX2
		// 
		resources.ApplyResources(this.tbX2, "tbX2");
		this.tbX2.Name = "tbX2";
		this.tbX2.Validating += new System.ComponentModel.CancelEventHandler(this.tb_Validating);
		// 
		// tbY1
		// 
		resources.ApplyResources(this.tbY1, "tbY1");
		this.tbY1.Name = "tbY1";
		this.tbY1.Validating += new System.ComponentModel.CancelEventHandler(this.tb_Validating);
		// 
		// tbY2
		// 
		resources.ApplyResources(this.tbY2, "tbY2");
		this.tbY2.Name = "tbY2";
		this.tbY2.Validating += new System.ComponentModel.CancelEventHandler(this.tb_Validating);
		// 
		// label1
		// 
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		// 
		// label2
		// 
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		// 
		// label3
		// 
		resources.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		// 
		// label4
		// 
		resources.ApplyResources(this.label4, "label4");
		this.label4.Name = "label4";
		// 
		// btOk
		// 
		resources.ApplyResources(this.btOk, "btOk");
		this.btOk.Name = "btOk";
		this.btOk.Click += new System.EventHandler(this.btOk_Click);
		// 
		// btCancel
		// 
		this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		resources.ApplyResources(this.btCancel, "btCancel");
		this.btCancel.Name = "btCancel";
		this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
		// 
		// panel1
		// 
		this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.panel1.Controls.Add(this.ckSym);
		this.panel1.Controls.Add(this.pictureBox1);
		this.panel1.Controls.Add(this.label4);
		this.panel1.Controls.Add(this.tbY2);
		this.panel1.Controls.Add(this.tbY1);
		this.panel1.Controls.Add(this.label1);
		this.panel1.Controls.Add(this.label2);
		this.panel1.Controls.Add(this.label3);
		this.panel1.Controls.Add(this.tbX2);
		this.panel1.Controls.Add(this.btOk);
		this.panel1.Controls.Add(this.btCancel);
		this.panel1.Controls.Add(this.tbX1);
		resources.ApplyResources(this.panel1, "panel1");
		this.panel1.Name = "panel1";
		// 
		// ckSym
		// 
		resources.ApplyResources(this.ckSym, "ckSym");
		this.ckSym.Name = "ckSym";
		this.ckSym.UseVisualStyleBackColor = true;
		this.ckSym.CheckedChanged += new System.EventHandler(this.ckSym_CheckedChanged);
		// 
		// pictureBox1
		// 
		resources.ApplyResources(this.pictureBox1, "pictureBox1");
		this.pictureBox1.Name = "pictureBox1";
		this.pictureBox1.TabStop = false;
		// 
		// errorProvider1
		// 
		this.errorProvider1.ContainerControl = this;
		resources.ApplyResources(this.errorProvider1, "errorProvider1");
		// 
		// errorProvider2
		// 
		this.errorProvider2.ContainerControl = this;
		resources.ApplyResources(this.errorProvider2, "errorProvider2");
		// 
		// GainOffsetForm
		// 
		this.AcceptButton = this.btOk;
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = this.btCancel;
		this.Controls.Add(this.panel1);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		this.Name = "GainOffsetForm";
		this.panel1.ResumeLayout(false);
		this.panel1.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).EndInit();
		this.ResumeLayout(false);

	}

    private IContainer components;
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if(disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
}

[DevExpress.XtraEditors.Registrator.UserRepositoryItem("RegisterHexEdit")]
class RepositoryItemHexEdit : DevExpress.XtraEditors.Repository.RepositoryItemTextEdit
{
    static bool showDecimal = false;
	static RepositoryItemHexEdit()
	{
        RegisterHexEdit();
		showDecimal = Profiler.ReadProfileBool("IOManager", "ShowGridDecimalAddress", false);
        iocadv.iocg = showDecimal;
	}

	public static void RegisterHexEdit()
	{
        // Register editor -> this action is required to allow the inplace editing of the derived editor in design time.
        // Please note, you should run 'Register' methods once per Form/Ribbon/Application.
        // But, please, make sure that your project contains only one invokation for each derived editor.
        DevExpress.XtraEditors.Registrator.EditorRegistrationInfo.Default.Editors.Add(new DevExpress.XtraEditors.Registrator.EditorClassInfo("HexEdit", typeof(HexEdit), typeof(RepositoryItemHexEdit), typeof(DevExpress.XtraEditors.ViewInfo.TextEditViewInfo), new HexEditPainter(), false, (DevExpress.XtraEditors.Registrator.EditImageIndexes)1, typeof(DevExpress.Accessibility.ButtonEditAccessible)));
	}



    public RepositoryItemHexEdit()
	{}

	public override string EditorTypeName
	{
		get
		{
			return "HexEdit";
		}
	}



	public static bool ShowDecimal
	{
		get
		{
			return showDecimal;
		}
		set
		{
			showDecimal = value;
			Profiler.WriteProfileBool("IOManager", "ShowGridDecimalAddress", showDecimal);
            iocadv.iocg = showDecimal;
		}
	}
    private bool alwaysDecimal=false;

	// if true, address must always be displayed as decimal, regardless 
	//   what's entered in Settings
    public bool AlwaysDecimal
	{
		get
		{
			return alwaysDecimal;
		}
		set
		{
			alwaysDecimal = value;
		}
	}

    private bool unsignedValues;

	// editor will optionally handle unsigned values
    public bool Unsigned
	{
		get { return unsignedValues; }
		set { unsignedValues = value; }
	}
    internal bool DisplayDecimal
	{
		get
		{
			return showDecimal || alwaysDecimal;
		}
	}

    public override void Assign(DevExpress.XtraEditors.Repository.RepositoryItem item)
	{
		base.Assign(item);
		RepositoryItemHexEdit properties = item as RepositoryItemHexEdit;
		if(properties != null)
		{
			AlwaysDecimal = properties.AlwaysDecimal;
			Unsigned = properties.Unsigned;
		}
	}
    public override string GetDisplayText(DevExpress.Utils.FormatInfo format, object value)
	{
		try
		{
			if(value == null)
				return base.GetDisplayText(format, value);
			
			if(Unsigned)
			{
				uint uintValue = Convert.ToUInt32(value);
				return DisplayDecimal ? uintValue.ToString() : uintValue.ToString("X");
				
			}
			else
			{
				int intValue = Convert.ToInt32(value);
				return DisplayDecimal ? intValue.ToString() : intValue.ToString("X");
			}
    	}
		catch(Exception)
		{
		}
		return base.GetDisplayText(format, value);
	}

    protected override void RaiseParseEditValue(DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs e)
	{
		string val = e.Value as string;
		if(val == null)
			return;

		if(DisplayDecimal)
		{
			if(Unsigned)
			{
				uint newVal;
				if(uint.TryParse(val, out newVal))
				{
					e.Value = newVal;
				}
			}
			else
			{
				int newVal;
				if(int.TryParse(val, out newVal))
				{
					e.Value = newVal;
				}
			}

		}
		else
		{
			if(val.StartsWith("0x"))
				val = val.Remove(0, 2);
		
			if(Unsigned)
			{
				uint newVal;
				if(uint.TryParse(val, System.Globalization.NumberStyles.HexNumber, System.Threading.Thread.CurrentThread.CurrentCulture, out newVal))
				{
					e.Value = newVal;
				}
			}
			else
			{
				int newVal;
				if(int.TryParse(val, System.Globalization.NumberStyles.HexNumber, System.Threading.Thread.CurrentThread.CurrentCulture, out newVal))
				{
					e.Value = newVal;
				}
			}
		}

		e.Handled = true;
    }
}

class HexEdit : DevExpress.XtraEditors.TextEdit
{
	static HexEdit()
	{
		RepositoryItemHexEdit.RegisterHexEdit();
    }
    public HexEdit() { }
    public override string EditorTypeName { get { return "HexEdit"; } }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public new RepositoryItemHexEdit Properties { get {
            return base.Properties as RepositoryItemHexEdit;
        } }


}

class HexEditPainter : DevExpress.XtraEditors.Drawing.TextEditPainter
{
    protected override void DrawText(DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs e)
	{
        DevExpress.XtraEditors.ViewInfo.TextEditViewInfo vi = e.ViewInfo as DevExpress.XtraEditors.ViewInfo.TextEditViewInfo;
        RepositoryItemHexEdit item = vi.Item as RepositoryItemHexEdit;
		bool decimalDisplay = RepositoryItemHexEdit.ShowDecimal;

		if(item != null)
		{
			decimalDisplay = item.DisplayDecimal;
		}

        if(vi.EditValue is int)
		{
			int iVal = (int)vi.EditValue;
			if(decimalDisplay)
                vi.SetDisplayText(iVal.ToString());
			else
                vi.SetDisplayText("0x" + iVal.ToString("X"));
		}
        else if (vi.EditValue is uint)
		{
			uint uiVal = (uint)vi.EditValue;
			if(decimalDisplay)
                vi.SetDisplayText(uiVal.ToString());
			else
				vi.SetDisplayText("0x" + uiVal.ToString("X"));
		}
		
		base.DrawText(e);
    }
}

class MinMaxEditor
{
    protected DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItem;
    public z owner;
    public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit RepositoryItem { get { return repositoryItem; } }
    public MinMaxEditor()
    {
        repositoryItem = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
        repositoryItem.Name = "MinMaxEdit";
        repositoryItem.Buttons.Clear();

        Bitmap iconBitmap = iomf.iomb("MinMaxEdit.bmp");

        DevExpress.XtraEditors.Controls.EditorButton but = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph);
        but.Image = iconBitmap;
        repositoryItem.Buttons.Add(but);

        repositoryItem.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        repositoryItem.DisplayFormat.FormatString = "G";

        repositoryItem.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        repositoryItem.EditFormat.FormatString = "G";

        repositoryItem.ButtonClick += OnButtonClick;
    }

    protected virtual void OnButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
        ButtonEdit edit = sender as ButtonEdit;
        DevExpress.XtraGrid.Views.Grid.GridView view = owner.iomb;

        iocbae signal = view.GetRow(view.FocusedRowHandle) as iocbae;
        if (signal == null)
            return;

        using (qualelia.Plugins.MinMaxForm form = new qualelia.Plugins.MinMaxForm(signal))
        {
            form.Location = owner.PointToScreen(new Point(edit.Right - form.Width, edit.Bottom + 2));
            if (form.ShowDialog(owner) == DialogResult.OK)
            {
                view.BeginUpdate();
                view.SetRowCellValue(view.FocusedRowHandle, view.Columns["Min"], signal.Min);
                view.SetRowCellValue(view.FocusedRowHandle, view.Columns["Max"], signal.Max);
                view.EndUpdate();
            }
        }
    }
}

class GainOffsetEditor : MinMaxEditor
{
    public GainOffsetEditor()
    {
        repositoryItem.Name = "GainOffsetEdit";
    }

    protected override void OnButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
        ButtonEdit edit = sender as ButtonEdit;
        DevExpress.XtraGrid.Views.Grid.GridView view = owner.iomb;

        iocbap signal = view.GetRow(view.FocusedRowHandle) as iocbap;
        if (signal == null)
            return;

        using (GainOffsetForm form = new GainOffsetForm(signal))
        {
            form.Location = owner.PointToScreen(new Point(edit.Right - form.Width, edit.Bottom + 2));
            if (form.ShowDialog(owner) == DialogResult.OK)
            {
                view.BeginUpdate();
                view.SetRowCellValue(view.FocusedRowHandle, view.Columns["ScaleOffset"], signal.ScaleOffset);
                view.SetRowCellValue(view.FocusedRowHandle, view.Columns["ScaleGain"], signal.ScaleGain);
                view.EndUpdate();
            }
        }
    }
}
