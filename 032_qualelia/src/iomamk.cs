/*
 * Edits and shows the settings for the Iec1131Ut3 time sync mode inside a docked user control. The
 * constructor swaps two placeholder labels for signal tree combo boxes. iots hands both trees the
 * configuration, iott copies values from a.iocaw into the trees and radio buttons, and iotu writes
 * them back. iotv appends a GetTimeSyncInfo request and records its position, and iotw later reads
 * the result at that position to fill the status, offset and adjustment boxes. So iotv must run
 * before iotw for the index to match.
 */
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls.Tree;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

internal class iomamk : UserControl, iomamh
{
	private dorraDor.SignalTreeComboBox unixTimeTree;
	private dorraDor.SignalTreeComboBox microsecTree;
	/// <summary>
	/// Set by iotv and read by iotw, because the result array lines up with the request list, which
	/// may also hold other entries.
	/// </summary>
	private int timeSyncInfoIndex;
	private System.ComponentModel.IContainer components;
	private Label lbMicrosecSignal;
	private Label lbUnixTimeSignal;
	private Label label60;
	private RadioButton rbIECLocalTime;
	private RadioButton rbIECUtcTime;
	private Label label61;
	private Label label62;
	private Label label63;
	private TextBox tbTimeSyncStatus;
	private TextBox tbTimeOffset;
	private TextBox tbTimeAdj;
	private Label label1;
	private Label label2;

	public iomamk()
	{
		InitializeComponent();
		
		// --- Add Signal Trees ---
		unixTimeTree = dorraDor.SignalTreeComboBox.Replace(lbUnixTimeSignal, SignalTreeFilter.AnalogAndDigital, true, iomf.ioma("Inactive"), 52);
		microsecTree = dorraDor.SignalTreeComboBox.Replace(lbMicrosecSignal, SignalTreeFilter.AnalogAndDigital, true, iomf.ioma("Inactive"), 52);
		
		Dock = DockStyle.Fill;
	}

	public qualelia.IoConfiguration.TimeSyncMode ionk
	{
		get
		{
			// Fixed for this control, and UpdateTimeSyncInfo shows only results reporting this
			// same mode.
			return qualelia.IoConfiguration.TimeSyncMode.Iec1131Ut3;
		}
	}

	public void iots(qualelia.IoConfiguration.CIoConfig a)
	{
		unixTimeTree.Config = a;
		microsecTree.Config = a;
	}

	public void iott(iocagx a)
	{
		iocbhm conf = a.iocaw;
		unixTimeTree.Value = conf.ioca;
		microsecTree.Value = conf.iocb;
		// Both buttons are set from one bool so exactly one is checked, and iotu reads back only
		// rbIECUtcTime, so local time is stored as false.
		rbIECUtcTime.Checked = conf.iocc;
		rbIECLocalTime.Checked = !conf.iocc;
	}

	public void iotu(iocagx a)
	{
		iocbhm conf = a.iocaw;
		conf.ioca = unixTimeTree.Value;
		conf.iocb = microsecTree.Value;
		conf.iocc = rbIECUtcTime.Checked;
	}

	public void iotv(List<qualelia.DiagnoseRequest> a)
	{
		a.Add(new qualelia.DiagnoseRequest(qualelia.DiagnoseRequestType.GetTimeSyncInfo));
		// Count - 1 is the slot just added, so with 3 entries already present the index becomes 3.
		timeSyncInfoIndex = a.Count - 1;
	}

	public void iotw(object[] aResults)
	{
		qualelia.IoConfiguration.CTimeSyncInfo info = null;
		// A null array, a short array or a result of another type leaves info null, and the helper
		// then clears the fields.
		if (aResults != null && timeSyncInfoIndex < aResults.Length)
		info = aResults[timeSyncInfoIndex] as qualelia.IoConfiguration.CTimeSyncInfo;
		
		// Call the helper function to update the UI.
		UpdateTimeSyncInfo(info);
	}
	
	// Helper method to update the UI for this control type.
	private void UpdateTimeSyncInfo(qualelia.IoConfiguration.CTimeSyncInfo info)
	{
		if (info == null || info.Mode != qualelia.IoConfiguration.TimeSyncMode.Iec1131Ut3)
		{
			// If info is null or another mode is selected, clear the UI fields.
			qualelia.Utility.TBHelper.Update(tbTimeSyncStatus, "");
			qualelia.Utility.TBHelper.UpdateBackColor(tbTimeSyncStatus, SystemColors.Control);
			qualelia.Utility.TBHelper.Update(tbTimeOffset, "");
			qualelia.Utility.TBHelper.Update(tbTimeAdj, "");
			return;
		}

		qualelia.Utility.TBHelper.Update(tbTimeSyncStatus, info.GetStatus());

		// Only set a color if the feature is active. Otherwise, revert to the default background color.
		if (info.Active)
		{
			// Red marks an active but unsynchronized clock.
			qualelia.Utility.TBHelper.UpdateBackColor(tbTimeSyncStatus, info.Valid ? Color.Lime : Color.Red);
		}
		else
		{
			qualelia.Utility.TBHelper.UpdateBackColor(tbTimeSyncStatus, SystemColors.Control);
		}

		// Only show values if the feature is active and the clock is synchronized.
		if (info.Active && info.Valid)
		{
			// "f3" gives e.g. 1.23456 as "1.235 ms", and "f0" rounds an adjustment of 12.6 to "13
			// ppm".
			qualelia.Utility.TBHelper.Update(tbTimeOffset, info.OffsetFromSource.ToString("f3") + " ms");
			qualelia.Utility.TBHelper.Update(tbTimeAdj, info.SysClockAdjustment.ToString("f0") + " ppm");
		}
		else
		{
			qualelia.Utility.TBHelper.Update(tbTimeOffset, "");
			qualelia.Utility.TBHelper.Update(tbTimeAdj, "");
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Texts, positions and sizes come from the resource file; only names and read-only flags are
	/// set here.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomamk));
		lbMicrosecSignal = new Label();
		lbUnixTimeSignal = new Label();
		label60 = new Label();
		rbIECLocalTime = new RadioButton();
		rbIECUtcTime = new RadioButton();
		label61 = new Label();
		label62 = new Label();
		label63 = new Label();
		tbTimeSyncStatus = new TextBox();
		tbTimeOffset = new TextBox();
		tbTimeAdj = new TextBox();
		label1 = new Label();
		label2 = new Label();
		SuspendLayout();
		resources.ApplyResources(lbMicrosecSignal, "lbMicrosecSignal");
		lbMicrosecSignal.Name = "lbMicrosecSignal";
		resources.ApplyResources(lbUnixTimeSignal, "lbUnixTimeSignal");
		lbUnixTimeSignal.Name = "lbUnixTimeSignal";
		resources.ApplyResources(label60, "label60");
		label60.Name = "label60";
		resources.ApplyResources(rbIECLocalTime, "rbIECLocalTime");
		rbIECLocalTime.Name = "rbIECLocalTime";
		rbIECLocalTime.TabStop = true;
		rbIECLocalTime.UseVisualStyleBackColor = true;
		resources.ApplyResources(rbIECUtcTime, "rbIECUtcTime");
		rbIECUtcTime.Name = "rbIECUtcTime";
		rbIECUtcTime.TabStop = true;
		rbIECUtcTime.UseVisualStyleBackColor = true;
		resources.ApplyResources(label61, "label61");
		label61.Name = "label61";
		resources.ApplyResources(label62, "label62");
		label62.Name = "label62";
		resources.ApplyResources(label63, "label63");
		label63.Name = "label63";
		resources.ApplyResources(tbTimeSyncStatus, "tbTimeSyncStatus");
		tbTimeSyncStatus.Name = "tbTimeSyncStatus";
		tbTimeSyncStatus.ReadOnly = true;
		resources.ApplyResources(tbTimeOffset, "tbTimeOffset");
		tbTimeOffset.Name = "tbTimeOffset";
		tbTimeOffset.ReadOnly = true;
		resources.ApplyResources(tbTimeAdj, "tbTimeAdj");
		tbTimeAdj.Name = "tbTimeAdj";
		tbTimeAdj.ReadOnly = true;
		resources.ApplyResources(label1, "label1");
		label1.Name = "label1";
		resources.ApplyResources(label2, "label2");
		label2.Name = "label2";
		resources.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Font;
		Controls.Add(label2);
		Controls.Add(label1);
		Controls.Add(tbTimeAdj);
		Controls.Add(tbTimeOffset);
		Controls.Add(lbMicrosecSignal);
		Controls.Add(lbUnixTimeSignal);
		Controls.Add(label60);
		Controls.Add(rbIECLocalTime);
		Controls.Add(rbIECUtcTime);
		Controls.Add(label61);
		Controls.Add(label62);
		Controls.Add(label63);
		Controls.Add(tbTimeSyncStatus);
		Name = "TimeSyncControlIEC1131";
		ResumeLayout(false);
		PerformLayout();
	}
}
