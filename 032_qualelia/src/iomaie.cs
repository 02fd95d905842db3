/*
 * Shows link diagnostics for up to 16 devices in a read-only grid, plus text boxes for mode, frame
 * time, roundtrip and mirror mode. iotd must run first: it stores how many requests the caller
 * built and the clock period, then appends one more request taken from the token. iote uses that
 * stored count to find its results, decodes register bit fields into the shared devices array, and
 * then calls UpdateGrid to paint one row per device. If no diagnostic block is found, every box
 * shows "?" and all devices are reset.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Utility;

public class iomaie : UserControl, iomail
{
	/// <summary>
	/// Per-device state written by iote and read by UpdateGrid. Reset clears only the two flags;
	/// the numeric fields keep their old values but are not shown while both flags are false.
	/// </summary>
	private class DeviceInfo
	{
		public int Id;

		public bool Active;

		public bool StrictCheck;

		public int FrameSize;

		public int FrameTime;

		public int ReceiverSetting;

		public DeviceInfo(int id)
		{
			this.Id = id;
		}

		public void Reset()
		{
			this.Active = false;
			this.StrictCheck = false;
		}
	}

	/// <summary>
	/// Number of requests in the list before iotd appends its own, so the appended request's result
	/// sits at this index in iote's values.
	/// </summary>
	private int requestCount;

	private int clockPeriod;

	private int masterFrameMapIndex = -1;

	private string[] mirrorModeNames;

	private iomaie.DeviceInfo[] devices;

	private IContainer components;

	private TextBox tbFrameTime;

	private Label label3;

	private TextBox tbRoundtrip;

	private Label label2;

	private TextBox tbMode;

	private Label label5;

	private DataGridView grid;

	private DataGridViewTextBoxColumn colDeviceId;

	private DataGridViewTextBoxColumn colTime;

	private DataGridViewTextBoxColumn colSize;

	private TextBox tbMirrorMode;

	private Label label1;

	public iomaie()
	{
		this.InitializeComponent();
		base.Dock = DockStyle.Fill;
		// Sixteen devices with ids 0 to 15. UpdateGrid indexes this array by grid row, so the
		// grid's RowCount must not exceed its length.
		this.devices = new iomaie.DeviceInfo[16];
		for (int i = 0; i < this.devices.Length; i++)
		{
			this.devices[i] = new iomaie.DeviceInfo(i);
		}
		this.grid.RowCount = 16;
		this.UpdateGrid();
		this.grid.ClearSelection();
		string[] array = iocah.ioca("FlexMirrorMode").Split(new char[1] { ';' });
		this.mirrorModeNames = array;
	}

	public void iotd(iocwt token, System.Collections.Generic.List<DiagnoseRequest> reqs)
	{
		this.requestCount = reqs.Count;
		this.clockPeriod = token.iocad;
		this.masterFrameMapIndex = -1;
		for (int i = 0; i < reqs.Count; i++)
		{
			if (reqs[i].RequestType == DiagnoseRequestType.Type57MasterFrameMap)
			{
				this.masterFrameMapIndex = i;
				break;
			}
		}
		DiagnoseRequest diagnoseRequest = token.iocbd(iocws.iocwt);
		if (diagnoseRequest != null)
		{
			reqs.Add(diagnoseRequest);
		}
	}

	public void iote(bool success, object[] vals)
	{
		FlexDiag flexDiag = null;
		int num = 0;
		if (vals != null)
		{
			// The appended result is preferred. Mirror mode comes from the caller's last result
			// when that is a CFobDLinkDiagnose; otherwise num stays 0 and the first mirror mode
			// name is shown.
			if (vals.Length > this.requestCount && vals[this.requestCount] is FlexDiag)
			{
				flexDiag = vals[this.requestCount] as FlexDiag;
				if (vals[this.requestCount - 1] is CFobDLinkDiagnose cFobDLinkDiagnose)
				{
					num = cFobDLinkDiagnose.mirrorMode;
				}
			}
			else if (vals.Length > this.requestCount - 1 && vals[this.requestCount - 1] is MCFGFO_LINK_DIAG_RESP mCFGFO_LINK_DIAG_RESP)
			{
				flexDiag = new FlexDiag(mCFGFO_LINK_DIAG_RESP);
				_ = mCFGFO_LINK_DIAG_RESP.LinkCtrl.BoardClockPeriod;
			}
		}
		if (flexDiag == null)
		{
			TBHelper.Update(this.tbMode, "?");
			TBHelper.Update(this.tbRoundtrip, "?");
			TBHelper.Update(this.tbFrameTime, "?");
			TBHelper.Update(this.tbMirrorMode, "?");
			TBHelper.UpdateBackColor(this.tbMirrorMode, SystemColors.Control);
			for (int num2 = 0; num2 < this.devices.Length; num2++)
			{
				this.devices[num2].Reset();
			}
			this.UpdateGrid();
			return;
		}
		// Bit 6 of LinkRateReg picks between the two mode names, and the roundtrip is computed
		// only while this bit is clear.
		bool flag = (flexDiag.LinkRateReg & 0x40) != 0;
		TBHelper.Update(this.tbMode, success ? iomf.ioma(flag ? "OpenChain" : "Ring") : "?");
		for (int i = 0; i < this.devices.Length; i++)
		{
			// Bits 16 to 31 of StrictCheckReg map to devices 0 to 15.
			this.devices[i].StrictCheck = ((long)(ulong)flexDiag.StrictCheckReg & (1 << (16 + i))) != 0;
		}
		// The base frame time is clockPeriod times (low 10 bits + 1), and it is shown after
		// dividing by 10. With clockPeriod 10 and bits 99 it is 1000, displayed as 100 μs.
		int num3 = this.clockPeriod * ((int)(flexDiag.FlexMasterTxSettings & 0x3FF) + 1);
		TBHelper.Update(this.tbFrameTime, $"{num3 / 10} μs");
		if (success && !flag)
		{
			// The upper 16 bits hold the roundtrip count. 65535 is shown as unknown; any other
			// value is multiplied by 15.625/1000, so 6400 shows 100.000 μs.
			uint flexMasterRxTime = (flexDiag.FlexMasterTxSettings >> 16) & 0xFFFF;
			if (flexMasterRxTime == 65535)
			{
				TBHelper.Update(this.tbRoundtrip, "?");
			}
			else
			{
				double num4 = (double)flexMasterRxTime * 15.625 / 1000.0;
				TBHelper.Update(this.tbRoundtrip, num4.ToString("f3") + " μs");
			}
		}
		else
		{
			TBHelper.Update(this.tbRoundtrip, "?");
		}
		if (num >= 0 && num < this.mirrorModeNames.Length)
		{
			TBHelper.Update(this.tbMirrorMode, this.mirrorModeNames[num]);
			// Mirror mode indexes 1 and 2 are highlighted orange, and an index outside the name
			// list shows "?".
			TBHelper.UpdateBackColor(this.tbMirrorMode, (num == 1 || num == 2) ? Color.Orange : SystemColors.Control);
		}
		else
		{
			TBHelper.Update(this.tbMirrorMode, "?");
			TBHelper.UpdateBackColor(this.tbMirrorMode, SystemColors.Control);
		}
		for (int j = 0; j < this.devices.Length; j++)
		{
			// Bit 31 marks a valid receiver setting, whose low 12 bits are kept; otherwise the
			// setting is -1.
			if ((flexDiag.FlexReceiverSettings[j] & 0x80000000u) != 0)
			{
				this.devices[j].ReceiverSetting = (int)(flexDiag.FlexReceiverSettings[j] & 0xFFF);
			}
			else
			{
				this.devices[j].ReceiverSetting = -1;
			}
		}
		int[] array = new int[4];
		for (int k = 0; k < array.Length; k++)
		{
			// Each of the four class times is the base frame time times (the class's low 12 bits +
			// 1).
			array[k] = num3 * ((int)(flexDiag.FlexClassClocks[k] & 4095) + 1);
		}
		for (int j = 0; j < this.devices.Length; j++)
		{
			this.devices[j].Active = (flexDiag.FlexMasterFrameSettings[j] & 0x80000000u) != 0;
			if (this.devices[j].Active)
			{
				this.devices[j].FrameSize = (int)(flexDiag.FlexMasterFrameSettings[j] & 0xFFF) + 1;
				// Bits 16 and 17 select one of the four class times. The frame size, the low 12
				// bits + 1, is then scaled by how many base frames fit in that time: with base
				// 1000, class 4000 and size bits 7, the size is 8 × 4 = 32.
				int num2 = (int)((flexDiag.FlexMasterFrameSettings[j] >> 16) & 3);
				if (num2 < 0 || num2 >= array.Length)
				{
					this.devices[j].FrameTime = -1;
				}
				else
				{
					this.devices[j].FrameTime = array[num2];
				}
				if (num3 > 0)
				{
					this.devices[j].FrameSize *= this.devices[j].FrameTime / num3;
				}
			}
		}
		this.UpdateGrid();
	}

	private void UpdateGrid()
	{
		for (int i = 0; i < this.grid.Rows.Count; i++)
		{
			iomaie.DeviceInfo device = this.devices[i];
			DataGridViewRow dataGridViewRow = this.grid.Rows[i];
			// Row colours are LimeGreen for active with strict check, Red for active without it,
			// Orange with "?" for strict check only, and Gray with empty cells for neither.
			if (device.Active)
			{
				dataGridViewRow.SetValues(device.Id, device.FrameTime / 10 + " μs", device.FrameSize);
				dataGridViewRow.DefaultCellStyle.BackColor = (device.StrictCheck ? Color.LimeGreen : Color.Red);
			}
			else if (device.StrictCheck)
			{
				dataGridViewRow.SetValues(device.Id, "?", "?");
				dataGridViewRow.DefaultCellStyle.BackColor = Color.Orange;
			}
			else
			{
				dataGridViewRow.SetValues(device.Id, "", "");
				dataGridViewRow.DefaultCellStyle.BackColor = Color.Gray;
			}
			dataGridViewRow.HeaderCell.Value = device.Id.ToString();
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(iomaie));
		DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
		DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
		this.tbFrameTime = new TextBox();
		this.label3 = new Label();
		this.tbRoundtrip = new TextBox();
		this.label2 = new Label();
		this.tbMode = new TextBox();
		this.label5 = new Label();
		this.grid = new DataGridView();
		this.colDeviceId = new DataGridViewTextBoxColumn();
		this.colTime = new DataGridViewTextBoxColumn();
		this.colSize = new DataGridViewTextBoxColumn();
		this.tbMirrorMode = new TextBox();
		this.label1 = new Label();
		((System.ComponentModel.ISupportInitialize)this.grid).BeginInit();
		base.SuspendLayout();
		componentResourceManager.ApplyResources(this.tbFrameTime, "tbFrameTime");
		this.tbFrameTime.Name = "tbFrameTime";
		this.tbFrameTime.ReadOnly = true;
		componentResourceManager.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		componentResourceManager.ApplyResources(this.tbRoundtrip, "tbRoundtrip");
		this.tbRoundtrip.Name = "tbRoundtrip";
		this.tbRoundtrip.ReadOnly = true;
		componentResourceManager.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		componentResourceManager.ApplyResources(this.tbMode, "tbMode");
		this.tbMode.Name = "tbMode";
		this.tbMode.ReadOnly = true;
		componentResourceManager.ApplyResources(this.label5, "label5");
		this.label5.Name = "label5";
		this.grid.AllowUserToAddRows = false;
		this.grid.AllowUserToDeleteRows = false;
		componentResourceManager.ApplyResources(this.grid, "grid");
		this.grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		this.grid.Columns.AddRange(this.colDeviceId, this.colTime, this.colSize);
		this.grid.MultiSelect = false;
		this.grid.Name = "grid";
		this.grid.ReadOnly = true;
		this.grid.RowHeadersVisible = false;
		this.grid.RowTemplate.Height = 20;
		this.colDeviceId.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
		this.colDeviceId.HeaderText = IOManagerResources.iombbs;
		this.colDeviceId.Name = "colDeviceId";
		this.colDeviceId.ReadOnly = true;
		this.colDeviceId.SortMode = DataGridViewColumnSortMode.NotSortable;
		componentResourceManager.ApplyResources(this.colDeviceId, "colDeviceId");
		this.colTime.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
		dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
		this.colTime.DefaultCellStyle = dataGridViewCellStyle;
		this.colTime.FillWeight = 50f;
		componentResourceManager.ApplyResources(this.colTime, "colTime");
		this.colTime.Name = "colTime";
		this.colTime.ReadOnly = true;
		this.colTime.SortMode = DataGridViewColumnSortMode.NotSortable;
		this.colSize.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
		dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
		this.colSize.DefaultCellStyle = dataGridViewCellStyle2;
		this.colSize.FillWeight = 50f;
		componentResourceManager.ApplyResources(this.colSize, "colSize");
		this.colSize.Name = "colSize";
		this.colSize.ReadOnly = true;
		this.colSize.SortMode = DataGridViewColumnSortMode.NotSortable;
		componentResourceManager.ApplyResources(this.tbMirrorMode, "tbMirrorMode");
		this.tbMirrorMode.Name = "tbMirrorMode";
		this.tbMirrorMode.ReadOnly = true;
		componentResourceManager.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		componentResourceManager.ApplyResources(this, "$this");
		base.AutoScaleMode = AutoScaleMode.Font;
		base.Controls.Add(this.tbMirrorMode);
		base.Controls.Add(this.label1);
		base.Controls.Add(this.grid);
		base.Controls.Add(this.tbFrameTime);
		base.Controls.Add(this.label3);
		base.Controls.Add(this.tbRoundtrip);
		base.Controls.Add(this.label2);
		base.Controls.Add(this.tbMode);
		base.Controls.Add(this.label5);
		base.Name = "FobD32MbitIlsInfo";
		((System.ComponentModel.ISupportInitialize)this.grid).EndInit();
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
