/*
 * Control with one button that adds an active item to the iocakz handed in through iomax, then
 * passes the interface and the new item to iomjp.ape.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public class iomuy : UserControl, iomid
{
	private iocakz serialInterface;
	private IContainer components;
	private Button btAddModbusCom;

	public iomuy()
	{
		InitializeComponent();
	}

	#region iomid Members
	public void iomay()
	{
	}

	public void iomax(object data, object context)
	{
		// The click handler uses this field, so iomax must have been given an iocakz before the
		// button is pressed; the as cast yields null for any other type.
		serialInterface = data as iocakz;
	}

	private void btAddCOM_Click(object sender, EventArgs e)
	{
		iocala item = serialInterface.ioca();
		item.iocaw.Active = true;

		iomjp.ape.iomcj(serialInterface, false);
		iomjp.ape.iomcr(item);
	}

	#endregion

	#region Component Designer generated code
	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomuy));
		this.btAddModbusCom = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// btAddModbusCom
		// 
		resources.ApplyResources(this.btAddModbusCom, "btAddModbusCom");
		this.btAddModbusCom.Name = "btAddModbusCom";
		this.btAddModbusCom.UseVisualStyleBackColor = true;
		this.btAddModbusCom.Click += new System.EventHandler(this.btAddCOM_Click);
		// 
		// $this
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.btAddModbusCom);
		this.Name = "SerialInterfaceControl";
		this.ResumeLayout(false);

	}
	#endregion
}
