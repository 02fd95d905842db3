/*
 * Shows the time sync page for the CytaRioTimestamp mode. It hosts an iomya clock control in a
 * panel, hands it the first timestamp module found in the configuration, and round-trips one
 * restart flag. Diagnose requests and results pass straight through to the clock control.
 */
using qualelia.IoConfiguration;
using System.Collections.Generic;
using System.Windows.Forms;

public class iomaml : UserControl, iomamh
{
	private iocack timestampModule;
	private iomya clockControl;
	private System.ComponentModel.IContainer components;
	private CheckBox ckRestart;
	private Panel panel;

	public iomaml()
	{
		InitializeComponent();
		// Added at run time into the designer panel, so it fills that panel's area.
		clockControl = new iomya();
		clockControl.Dock = DockStyle.Fill;
		panel.Controls.Add(clockControl);
	}

	public TimeSyncMode ionk
	{
		get
		{
			return TimeSyncMode.CytaRioTimestamp;
		}
	}

	public void iots(CIoConfig a)
	{
		// Nothing to do
	}

	public void iott(iocagx a)
	{
		timestampModule = null;
		// The loop stops at the first match, and with no match null is passed to the clock
		// control.
		foreach (iocalv current in a.ioccm)
		{
			if (current.iojn == ModuleType.CytaRioTimestamp)
			{
				timestampModule = (current as iocack);
				break;
			}
		}

		clockControl.bjs = timestampModule;
		ckRestart.Checked = a.iocaz;
	}

	public void iotu(iocagx a)
	{
		a.iocaz = ckRestart.Checked;
	}

	public void iotv(List<qualelia.DiagnoseRequest> a)
	{
		clockControl.ioma(a);
	}

	/// <summary>
	/// This method will be called with all diagnose results from the diagnose requests
	/// </summary>
	/// <param name="aResults"></param>
	public void iotw(object[] aResults)
	{
		clockControl.ioma(aResults);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomaml));
		ckRestart = new CheckBox();
		panel = new Panel();
		SuspendLayout();
		resources.ApplyResources(ckRestart, "ckRestart");
		ckRestart.Name = "ckRestart";
		ckRestart.UseVisualStyleBackColor = true;
		resources.ApplyResources(panel, "panel");
		panel.Name = "panel";
		resources.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Font;
		Controls.Add(panel);
		Controls.Add(ckRestart);
		Name = "TimeSyncControlQualeliaClock";
		ResumeLayout(false);
		PerformLayout();
	}
}
