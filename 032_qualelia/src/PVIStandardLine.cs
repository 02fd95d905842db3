/*
 * Edits the CPU address, CPU port, source address and connect timeout of a `CPVIConfig` for
 * `PVIConnControl`. `iort` loads the fields, `ioru` stores them and `iorv` makes them read-only.
 * The spinners allow port 1–65535, source address 1–99 and timeout 1–30.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Utility;
using qualelia;
using qualelia.IoConfiguration;

public class PVIStandardLine : UserControl, iomaaz
{
	public PVIStandardLine()
	{
		InitializeComponent();
	}

	public void iort(CPVIConfig config)
	{
		tbCpuAddress.Text = config.CpuAddress;
		NumericUpDownHelper.SetIntValue(spCpuPort, config.CpuPort);
		NumericUpDownHelper.SetIntValue(spSA, config.SourceAddress);
		NumericUpDownHelper.SetIntValue(spTimeout, config.ConnectTimeout);
	}
	/// <summary>
	/// `PVIConnControl` calls this from `SaveData` and before switching line editors.
	/// </summary>
	public void ioru(CPVIConfig config)
	{
		config.CpuAddress = tbCpuAddress.Text;
		config.CpuPort = NumericUpDownHelper.GetIntValue(spCpuPort);
		config.SourceAddress = NumericUpDownHelper.GetIntValue(spSA);
		config.ConnectTimeout = NumericUpDownHelper.GetIntValue(spTimeout);
	}
	public void iorv(bool readOnly)
	{
		tbCpuAddress.ReadOnly = readOnly;
		iomjm.ioma(spCpuPort, readOnly, 1);
		iomjm.ioma(spSA, readOnly, 1);
		iomjm.ioma(spTimeout, readOnly, 1);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PVIStandardLine));
		this.label6 = new System.Windows.Forms.Label();
		this.label5 = new System.Windows.Forms.Label();
		this.spCpuPort = new System.Windows.Forms.NumericUpDown();
		this.tbCpuAddress = new System.Windows.Forms.TextBox();
		this.spTimeout = new System.Windows.Forms.NumericUpDown();
		this.label4 = new System.Windows.Forms.Label();
		this.label1 = new System.Windows.Forms.Label();
		this.spSA = new System.Windows.Forms.NumericUpDown();
		((System.ComponentModel.ISupportInitialize)(this.spCpuPort)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.spSA)).BeginInit();
		this.SuspendLayout();
		// 
		// label6
		// 
		resources.ApplyResources(this.label6, "label6");
		this.label6.Name = "label6";
		// 
		// label5
		// 
		resources.ApplyResources(this.label5, "label5");
		this.label5.Name = "label5";
		// 
		// spCpuPort
		// 
		resources.ApplyResources(this.spCpuPort, "spCpuPort");
		this.spCpuPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
		this.spCpuPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
		this.spCpuPort.Name = "spCpuPort";
		this.spCpuPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
		// 
		// tbCpuAddress
		// 
		resources.ApplyResources(this.tbCpuAddress, "tbCpuAddress");
		this.tbCpuAddress.Name = "tbCpuAddress";
		// 
		// spTimeout
		// 
		resources.ApplyResources(this.spTimeout, "spTimeout");
		this.spTimeout.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
		this.spTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
		this.spTimeout.Name = "spTimeout";
		this.spTimeout.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
		// 
		// label4
		// 
		resources.ApplyResources(this.label4, "label4");
		this.label4.Name = "label4";
		// 
		// label1
		// 
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		// 
		// spSA
		// 
		resources.ApplyResources(this.spSA, "spSA");
		this.spSA.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
		this.spSA.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
		this.spSA.Name = "spSA";
		this.spSA.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
		// 
		// PVIStandardLine
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.label1);
		this.Controls.Add(this.spSA);
		this.Controls.Add(this.label6);
		this.Controls.Add(this.label5);
		this.Controls.Add(this.spCpuPort);
		this.Controls.Add(this.tbCpuAddress);
		this.Controls.Add(this.spTimeout);
		this.Controls.Add(this.label4);
		this.Name = "PVIStandardLine";
		((System.ComponentModel.ISupportInitialize)(this.spCpuPort)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.spSA)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	IContainer components = null;
	Label label6;
	Label label5;
	NumericUpDown spCpuPort;
	TextBox tbCpuAddress;
	NumericUpDown spTimeout;
	Label label4;
	Label label1;
	NumericUpDown spSA;
}
