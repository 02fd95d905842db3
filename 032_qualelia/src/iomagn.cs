/*
 * Edits one capture-camera interface configuration and shows its live diagnostics in a WinForms
 * panel. iomax loads a configuration object into the controls and iomay writes the control values
 * back into that same object, so iomax must run first. ionl sends one diagnose request and keeps
 * its id. iomac accepts only results carrying that id and refreshes the status boxes and the
 * connection grid. The grid is bound to an array of connection-info rows, and its cell text is set
 * by custom-draw handlers. Buttons test the rename credentials, open an example rename file, reset
 * the port and add firewall exceptions.
 */
using qualelia;
using qualelia.Client.IoManager.qualeliaCaptureCAM;
using qualelia.Driver;
using qualelia.Utility;
using qualelia.View.Utility;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

internal class iomagn : UserControl, iomid, iomih
{
	/// <summary>
	/// Takes the place of tbRenamePassDummy in the constructor and holds the rename password that
	/// iomax and iomay read and write.
	/// </summary>
	private qualelia.View.Utility.PasswordEdit passwordEdit;

	/// <summary>
	/// Grid data source, always at least 64 entries; iomac replaces the array only when the row
	/// count changes.
	/// </summary>
	private qualelia.Client.IoManager.qualeliaCaptureCAM.CaptureCAMConnectionInfo[] connectionInfos;

	/// <summary>
	/// Created on first use by the row-indicator handler and reused after that.
	/// </summary>
	private StringFormat indicatorFormat;

	/// <summary>
	/// Configuration currently shown; it stays null until iomax is called, and iomay dereferences
	/// it without a check.
	/// </summary>
	private iocabx data;

	private System.ComponentModel.IContainer components;

	private Label label1;

	private NumericUpDown spPortNr;

	protected DevExpress.XtraGrid.GridControl gridControl1;

	protected DevExpress.XtraGrid.Views.Grid.GridView gridView1;

	private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;

	private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;

	private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;

	private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;

	private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;

	private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;

	private CheckBox ckAllowInaccessible;

	private Label label2;

	private TextBox tbLicenses;

	private TextBox tbTcpOpen;

	private Label label3;

	private Label label4;

	private TextBox tbUdpOpen;

	private TextBox tbInvalidLength;

	private Label label5;

	private TextBox tbInvalidTrackerId;

	private Label label6;

	private CheckBox ckRename;

	private TextBox tbRenameFile;

	private Label label7;

	private Label label8;

	private TextBox tbRenameUser;

	private Label label9;

	private TextBox tbRenamePassDummy;

	private Button btRenameTest;

	private Button btShowExample;

	private Button btReset;

	private Button btAddToFirewall;

	private CheckBox ckRestartOnCamConfigChanged;

	private DevExpress.XtraGrid.Columns.GridColumn gridColumn7;

	/// <summary>
	/// Stays -1 until ionl gets an id back; iomac drops any result whose id differs.
	/// </summary>
	private int diagRequestId = -1;

	public iomagn()
	{
		InitializeComponent();
		// Pre-fills 64 blank rows so the grid has rows before any diagnostics arrive.
		connectionInfos = new qualelia.Client.IoManager.qualeliaCaptureCAM.CaptureCAMConnectionInfo[64];
		for (int i = 0; i < connectionInfos.Length; i++)
		{
			connectionInfos[i] = new qualelia.Client.IoManager.qualeliaCaptureCAM.CaptureCAMConnectionInfo();
		}
		gridControl1.DataSource = connectionInfos;
		// Must run after InitializeComponent, because the dummy text box it replaces has to exist
		// first.
		passwordEdit = qualelia.View.Utility.PasswordEdit.ReplaceControl(tbRenamePassDummy);
	}

	/// <summary>
	/// Paints the zero-based row handle, right-aligned, in place of the default indicator; row
	/// handle 5 shows "5". Negative handles (non-data rows) keep default drawing.
	/// </summary>
	private void gridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
	{
		DevExpress.XtraGrid.Views.Grid.GridView gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
		if (e.RowHandle >= 0 && gridView != null)
		{
			// Clears the default text and image so the painter draws only the indicator background
			// before the number is added.
			e.Info.DisplayText = null;
			e.Info.ImageIndex = -1;
			e.Painter.DrawObject(e.Info);
			if (indicatorFormat == null)
			{
				indicatorFormat = new StringFormat();
				indicatorFormat.Alignment = StringAlignment.Far;
			}
			// Moves the text 2 pixels down and keeps it 4 pixels from the right edge.
			Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
			e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, indicatorFormat);
			e.Handled = true;
		}
	}

	/// <summary>
	/// Text is chosen by the column's visible position, not its FieldName, so the order in
	/// Columns.AddRange decides which value appears where.
	/// </summary>
	private void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
	{
		DevExpress.XtraGrid.Views.Grid.GridView gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
		if (gridView == null)
		{
			return;
		}
		qualelia.Client.IoManager.qualeliaCaptureCAM.CaptureCAMConnectionInfo captureCAMConnectionInfo = gridView.GetRow(e.RowHandle) as qualelia.Client.IoManager.qualeliaCaptureCAM.CaptureCAMConnectionInfo;
		if (captureCAMConnectionInfo == null)
		{
			return;
		}
		// A row that is not connected and has an empty name is drawn gray with "?" in every
		// column.
		if (!captureCAMConnectionInfo.Connected && captureCAMConnectionInfo.Name.Length == 0)
		{
			e.Appearance.BackColor = Color.Gainsboro;
			e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			e.DisplayText = "?";
			return;
		}
		// Green for connected, red for disconnected with a name.
		e.Appearance.BackColor = (captureCAMConnectionInfo.Connected ? Color.PaleGreen : Color.Red);
		e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		switch (e.Column.VisibleIndex)
		{
		case 0:
			e.DisplayText = captureCAMConnectionInfo.Name;
			e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			break;
		case 1:
			e.DisplayText = captureCAMConnectionInfo.SourceIPAddress;
			e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			break;
		case 2:
			e.DisplayText = captureCAMConnectionInfo.Mode;
			break;
		case 3:
			e.DisplayText = captureCAMConnectionInfo.ReceiveMessageCounter.ToString();
			break;
		case 4:
			e.DisplayText = captureCAMConnectionInfo.ReceiveLengthErrorCounter.ToString();
			break;
		case 5:
			e.DisplayText = captureCAMConnectionInfo.SeqErrorCount.ToString();
			break;
		case 6:
			e.DisplayText = captureCAMConnectionInfo.LenReceived.ToString();
			break;
		}
	}

	/// <summary>
	/// Copies the control values into data; it requires iomax to have set data first.
	/// </summary>
	public void iomay()
	{
		// The spinner is limited to 1–65535, so the conversion fits in an int.
		data.ioca = System.Convert.ToInt32(spPortNr.Value);
		data.iocbw = ckAllowInaccessible.Checked;
		data.iocbx = ckRestartOnCamConfigChanged.Checked;
		data.iocby.ioca = ckRename.Checked;
		data.iocby.iocb = tbRenameFile.Text;
		data.iocby.iocc = tbRenameUser.Text;
		data.iocby.iocd = passwordEdit.Password;
	}

	/// <summary>
	/// Non-configuration items are ignored.
	/// </summary>
	public void iomax(object item, object context)
	{
		iocabx config = item as iocabx;
		if (config == null)
		{
			return;
		}
		// Refreshed on every call, before the identity check below.
		tbLicenses.Text = ((iocarg)config).ioca.ioccx.iocab[37].ToString();
		// Passing the same object again skips reloading, so edits not yet saved in the controls
		// are kept.
		if (config == data)
		{
			return;
		}
		data = config;
		spPortNr.Value = data.ioca;
		ckAllowInaccessible.Checked = data.iocbw;
		ckRestartOnCamConfigChanged.Checked = data.iocbx;
		ckRename.Checked = data.iocby.ioca;
		tbRenameFile.Text = data.iocby.iocb;
		tbRenameUser.Text = data.iocby.iocc;
		passwordEdit.Password = data.iocby.iocd;
	}

	/// <summary>
	/// Sends one request for this item's id, starting at offset 0, and stores the id that
	/// SetRequests returns. Any exception is swallowed and the previous id is kept.
	/// </summary>
	public void ionl(qualelia.IDiagnoseProvider provider)
	{
		if (data == null || provider == null)
		{
			return;
		}
		try
		{
			int id = (int)((iocarg)data).iocb;
			qualelia.DiagnoseRequest[] array = new DiagnoseRequest[1];
			DiagnoseRequest diagnoseRequest = new DiagnoseRequest();
			diagnoseRequest.RequestType = qualelia.DiagnoseRequestType.qualelia_qualeliaCaptureCAM_Diag;
			diagnoseRequest.Id = id;
			diagnoseRequest.Offset = 0;
			DiagnoseRequest diagnoseRequest2 = diagnoseRequest;
			array[0] = diagnoseRequest2;
			diagRequestId = provider.SetRequests(array, 250);
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Checks the id, the result count and the result type before any control is touched.
	/// </summary>
	public void iomac(string name, int requestId, object[] results)
	{
		if (requestId != diagRequestId)
		{
			return;
		}
		if (results.Length != 1)
		{
			return;
		}
		qualelia.Driver.CCaptureCAMDiag individualDiag100 = results[0] as qualelia.Driver.CCaptureCAMDiag;
		if (individualDiag100 == null)
		{
			return;
		}
		// The status text comes from an iomf.ioma lookup of one of two keys, with a lime or red
		// background.
		qualelia.Utility.TBHelper.Update(tbTcpOpen, global::iomf.ioma(individualDiag100.TCPOpenSucceeded ? "StrLinkOk" : "error"));
		TBHelper.UpdateBackColor(tbTcpOpen, individualDiag100.TCPOpenSucceeded ? Color.Lime : Color.Red);
		qualelia.Utility.TBHelper.Update(tbUdpOpen, global::iomf.ioma(individualDiag100.UDPOpenSucceeded ? "StrLinkOk" : "error"));
		TBHelper.UpdateBackColor(tbUdpOpen, individualDiag100.UDPOpenSucceeded ? Color.Lime : Color.Red);
		qualelia.Utility.TBHelper.Update(tbInvalidLength, individualDiag100.InvalidLengthCounter);
		qualelia.Utility.TBHelper.Update(tbInvalidTrackerId, individualDiag100.InvalidTrackerIdCounter);
		// The grid always keeps at least 64 rows; with 70 connections it grows to 70, with 10 it
		// stays 64 and the rows past the reported ones are reset to blank.
		int num = Math.Max(64, individualDiag100.Connections.Count);
		// When the size changes, the array is rebuilt and rebound. Otherwise the rows are updated
		// in place and the view only needs repainting.
		bool flag = num != connectionInfos.Length;
		if (flag)
		{
			connectionInfos = new qualelia.Client.IoManager.qualeliaCaptureCAM.CaptureCAMConnectionInfo[num];
			for (int i = 0; i < num; i++)
			{
				connectionInfos[i] = new qualelia.Client.IoManager.qualeliaCaptureCAM.CaptureCAMConnectionInfo();
			}
		}
		// Sorts by ascending ModuleNr, so module numbers 3, 1, 2 fill rows 0, 1, 2 in the order 1,
		// 2, 3.
		individualDiag100.Connections.Sort((CCaptureCAMDiag.CCaptureCAMConnection left, CCaptureCAMDiag.CCaptureCAMConnection right) => left.ModuleNr - right.ModuleNr);
		for (int j = 0; j < individualDiag100.Connections.Count; j++)
		{
			connectionInfos[j].UpdateInfo(individualDiag100.Connections[j], ((iocarg)data).ioca);
		}
		// Rows past the reported connections get fresh objects, which clears stale data from an
		// earlier, larger report.
		for (int k = individualDiag100.Connections.Count; k < connectionInfos.Length; k++)
		{
			connectionInfos[k] = new qualelia.Client.IoManager.qualeliaCaptureCAM.CaptureCAMConnectionInfo();
		}
		if (flag)
		{
			gridControl1.DataSource = connectionInfos;
		}
		else
		{
			gridView1.Invalidate();
		}
	}

	/// <summary>
	/// Passes only the directory part of the rename file path; for "C:\cams\rename.xml" that is
	/// "C:\cams".
	/// </summary>
	private void btRenameTest_Click(object sender, EventArgs e)
	{
		iomjp.ape.iomhz(Path.GetDirectoryName(tbRenameFile.Text), tbRenameUser.Text, passwordEdit.Password, false);
	}

	/// <summary>
	/// Writes the example file only when it does not exist, then hands it to the shell to open. Any
	/// error is shown in a message box.
	/// </summary>
	private void btShowExample_Click(object sender, EventArgs e)
	{
		try
		{
			string text = ClientPath.GetAbsolutePath("example_rename_cameras.xml");
			if (!File.Exists(text))
			{
				using (StreamWriter streamWriter = new StreamWriter(text))
				{
					streamWriter.WriteLine("<cameras>");
					streamWriter.WriteLine("    <camera server=\"video-server\" channel=\"Camera01\" description=\"New name for Camera01\" />");
					streamWriter.WriteLine("    <camera server=\"video-server\" channel=\"Camera02\" description=\"New name for Camera02\" />");
					streamWriter.WriteLine("    <camera server=\"video-server2\" channel=\"Camera01\" description=\"New name for Camera01 on video-server2\" />");
					streamWriter.WriteLine("</cameras>");
				}
			}
			System.Diagnostics.Process.Start(text);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	private void btReset_Click(object sender, EventArgs e)
	{
		// 9121 lies within the spinner's 1–65535 range.
		spPortNr.Value = 9121m;
	}

	/// <summary>
	/// Adds a TCP exception first and a UDP one only if the TCP command succeeds. The success
	/// message shows only when both succeed. A provider that is not IDiagnoseProvider2 ends the
	/// method silently, and exceptions are swallowed.
	/// </summary>
	private void btAddToFirewall_Click(object sender, EventArgs e)
	{
		try
		{
			IDiagnoseProvider2 iDiagnoseProvider = (iomjp.ape.iomhb(false) as IDiagnoseProvider2);
			if (iDiagnoseProvider == null)
			{
				return;
			}
			using (new WaitCursor())
			{
				string text = "cytaRio: qualeliaCapture protocol";
				// Both exceptions use the port currently shown in the spinner.
				string intValue = qualelia.Utility.NumericUpDownHelper.GetIntValue(spPortNr).ToString();
				qualelia.FirewallPortException firewallPortException = new qualelia.FirewallPortException(text + " (TCP)", intValue, false);
				if (iDiagnoseProvider.DoCommand(qualelia.DiagCommandType.qualelia_AddFirewallPortException, firewallPortException))
				{
					firewallPortException = new qualelia.FirewallPortException(text + " (UDP)", intValue, true);
					if (iDiagnoseProvider.DoCommand(qualelia.DiagCommandType.qualelia_AddFirewallPortException, firewallPortException))
					{
						MessageBox.Show(iomjp.ape, global::iomf.ioma("AddFirewallExceptionOk"), btAddToFirewall.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Disposes the designer container along with the control.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the designer layout from resources. It sets the spinner to 1–65535 with a default of
	/// 9120, makes the grid read-only with no sorting, filtering, grouping or column moving, and
	/// wires the two draw handlers and the four button clicks.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(iomagn));
		label1 = new System.Windows.Forms.Label();
		spPortNr = new System.Windows.Forms.NumericUpDown();
		gridControl1 = new DevExpress.XtraGrid.GridControl();
		gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
		gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn();
		gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
		gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
		gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
		gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
		gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
		gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
		ckAllowInaccessible = new System.Windows.Forms.CheckBox();
		label2 = new System.Windows.Forms.Label();
		tbLicenses = new System.Windows.Forms.TextBox();
		tbTcpOpen = new System.Windows.Forms.TextBox();
		label3 = new System.Windows.Forms.Label();
		label4 = new System.Windows.Forms.Label();
		tbUdpOpen = new System.Windows.Forms.TextBox();
		tbInvalidLength = new System.Windows.Forms.TextBox();
		label5 = new System.Windows.Forms.Label();
		tbInvalidTrackerId = new System.Windows.Forms.TextBox();
		label6 = new System.Windows.Forms.Label();
		ckRename = new System.Windows.Forms.CheckBox();
		tbRenameFile = new System.Windows.Forms.TextBox();
		label7 = new System.Windows.Forms.Label();
		label8 = new System.Windows.Forms.Label();
		tbRenameUser = new System.Windows.Forms.TextBox();
		label9 = new System.Windows.Forms.Label();
		tbRenamePassDummy = new System.Windows.Forms.TextBox();
		btRenameTest = new System.Windows.Forms.Button();
		btShowExample = new System.Windows.Forms.Button();
		btReset = new System.Windows.Forms.Button();
		btAddToFirewall = new System.Windows.Forms.Button();
		ckRestartOnCamConfigChanged = new System.Windows.Forms.CheckBox();
		((System.ComponentModel.ISupportInitialize)spPortNr).BeginInit();
		((System.ComponentModel.ISupportInitialize)gridControl1).BeginInit();
		((System.ComponentModel.ISupportInitialize)gridView1).BeginInit();
		SuspendLayout();
		componentResourceManager.ApplyResources(label1, "label1");
		label1.Name = "label1";
		componentResourceManager.ApplyResources(spPortNr, "spPortNr");
		spPortNr.Maximum = new decimal(new int[4] { 65535, 0, 0, 0 });
		spPortNr.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
		spPortNr.Name = "spPortNr";
		spPortNr.Value = new decimal(new int[4] { 9120, 0, 0, 0 });
		componentResourceManager.ApplyResources(gridControl1, "gridControl1");
		gridControl1.MainView = gridView1;
		gridControl1.Name = "gridControl1";
		gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[1] { gridView1 });
		gridView1.Appearance.Row.BackColor = ((System.Drawing.Color)(componentResourceManager.GetObject("gridView1.Appearance.Row.BackColor")));
		gridView1.Appearance.Row.Options.UseBackColor = true;
		gridView1.Appearance.Row.Options.UseTextOptions = true;
		gridView1.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[7] { gridColumn7, gridColumn1, gridColumn2, gridColumn3, gridColumn4, gridColumn5, gridColumn6 });
		gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
		gridView1.GridControl = gridControl1;
		gridView1.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
		gridView1.IndicatorWidth = 24;
		gridView1.Name = "gridView1";
		gridView1.OptionsBehavior.AutoPopulateColumns = false;
		gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
		gridView1.OptionsBehavior.AutoUpdateTotalSummary = false;
		gridView1.OptionsBehavior.Editable = false;
		gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
		gridView1.OptionsCustomization.AllowColumnMoving = false;
		gridView1.OptionsCustomization.AllowFilter = false;
		gridView1.OptionsCustomization.AllowGroup = false;
		gridView1.OptionsCustomization.AllowSort = false;
		gridView1.OptionsDetail.AllowZoomDetail = false;
		gridView1.OptionsDetail.EnableMasterViewMode = false;
		gridView1.OptionsMenu.EnableColumnMenu = false;
		gridView1.OptionsMenu.EnableFooterMenu = false;
		gridView1.OptionsMenu.EnableGroupPanelMenu = false;
		gridView1.OptionsNavigation.AutoMoveRowFocus = false;
		gridView1.OptionsNavigation.UseTabKey = false;
		gridView1.OptionsPrint.AutoWidth = false;
		gridView1.OptionsPrint.ExpandAllGroups = false;
		gridView1.OptionsPrint.PrintFooter = false;
		gridView1.OptionsPrint.PrintGroupFooter = false;
		gridView1.OptionsPrint.PrintHeader = false;
		gridView1.OptionsPrint.PrintHorzLines = false;
		gridView1.OptionsPrint.PrintVertLines = false;
		gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
		gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
		gridView1.OptionsSelection.EnableAppearanceHideSelection = false;
		gridView1.OptionsView.ShowDetailButtons = false;
		gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
		gridView1.OptionsView.ShowGroupPanel = false;
		gridView1.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
		gridView1.CustomDrawRowIndicator += gridView1_CustomDrawRowIndicator;
		gridView1.CustomDrawCell += gridView1_CustomDrawCell;
		gridColumn7.AppearanceCell.Options.UseTextOptions = true;
		gridColumn7.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
		componentResourceManager.ApplyResources(gridColumn7, "gridColumn7");
		gridColumn7.FieldName = "Name";
		gridColumn7.Name = "gridColumn7";
		gridColumn7.UnboundType = DevExpress.Data.UnboundColumnType.String;
		gridColumn1.AppearanceCell.Options.UseTextOptions = true;
		gridColumn1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
		componentResourceManager.ApplyResources(gridColumn1, "gridColumn1");
		gridColumn1.FieldName = "SourceAddress";
		gridColumn1.Name = "gridColumn1";
		gridColumn1.UnboundType = DevExpress.Data.UnboundColumnType.String;
		componentResourceManager.ApplyResources(gridColumn2, "gridColumn2");
		gridColumn2.FieldName = "Mode";
		gridColumn2.Name = "gridColumn2";
		gridColumn2.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
		componentResourceManager.ApplyResources(gridColumn3, "gridColumn3");
		gridColumn3.FieldName = "MessageCounter";
		gridColumn3.Name = "gridColumn3";
		gridColumn3.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
		componentResourceManager.ApplyResources(gridColumn4, "gridColumn4");
		gridColumn4.FieldName = "ReceiveLengthErrorCounter";
		gridColumn4.Name = "gridColumn4";
		gridColumn4.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
		componentResourceManager.ApplyResources(gridColumn5, "gridColumn5");
		gridColumn5.FieldName = "SeqErrorCount";
		gridColumn5.Name = "gridColumn5";
		gridColumn5.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
		componentResourceManager.ApplyResources(gridColumn6, "gridColumn6");
		gridColumn6.FieldName = "LenReceived";
		gridColumn6.Name = "gridColumn6";
		gridColumn6.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
		componentResourceManager.ApplyResources(ckAllowInaccessible, "ckAllowInaccessible");
		ckAllowInaccessible.Name = "ckAllowInaccessible";
		ckAllowInaccessible.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources(label2, "label2");
		label2.Name = "label2";
		componentResourceManager.ApplyResources(tbLicenses, "tbLicenses");
		tbLicenses.Name = "tbLicenses";
		tbLicenses.ReadOnly = true;
		componentResourceManager.ApplyResources(tbTcpOpen, "tbTcpOpen");
		tbTcpOpen.Name = "tbTcpOpen";
		tbTcpOpen.ReadOnly = true;
		componentResourceManager.ApplyResources(label3, "label3");
		label3.Name = "label3";
		componentResourceManager.ApplyResources(label4, "label4");
		label4.Name = "label4";
		componentResourceManager.ApplyResources(tbUdpOpen, "tbUdpOpen");
		tbUdpOpen.Name = "tbUdpOpen";
		tbUdpOpen.ReadOnly = true;
		componentResourceManager.ApplyResources(tbInvalidLength, "tbInvalidLength");
		tbInvalidLength.Name = "tbInvalidLength";
		tbInvalidLength.ReadOnly = true;
		componentResourceManager.ApplyResources(label5, "label5");
		label5.Name = "label5";
		componentResourceManager.ApplyResources(tbInvalidTrackerId, "textBox1");
		tbInvalidTrackerId.Name = "textBox1";
		tbInvalidTrackerId.ReadOnly = true;
		componentResourceManager.ApplyResources(label6, "label6");
		label6.Name = "label6";
		componentResourceManager.ApplyResources(ckRename, "ckRename");
		ckRename.Name = "ckRename";
		ckRename.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources(tbRenameFile, "tbRenameFile");
		tbRenameFile.Name = "tbRenameFile";
		componentResourceManager.ApplyResources(label7, "label7");
		label7.Name = "label7";
		componentResourceManager.ApplyResources(label8, "label8");
		label8.Name = "label8";
		componentResourceManager.ApplyResources(tbRenameUser, "tbRenameUser");
		tbRenameUser.Name = "tbRenameUser";
		componentResourceManager.ApplyResources(label9, "label9");
		label9.Name = "label9";
		componentResourceManager.ApplyResources(tbRenamePassDummy, "tbRenamePassDummy");
		tbRenamePassDummy.Name = "tbRenamePassDummy";
		tbRenamePassDummy.UseSystemPasswordChar = true;
		componentResourceManager.ApplyResources(btRenameTest, "btRenameTest");
		btRenameTest.Name = "btRenameTest";
		btRenameTest.UseVisualStyleBackColor = true;
		btRenameTest.Click += btRenameTest_Click;
		componentResourceManager.ApplyResources(btShowExample, "btShowExample");
		btShowExample.Name = "btShowExample";
		btShowExample.UseVisualStyleBackColor = true;
		btShowExample.Click += btShowExample_Click;
		componentResourceManager.ApplyResources(btReset, "btReset");
		btReset.Name = "btReset";
		btReset.UseVisualStyleBackColor = true;
		btReset.Click += btReset_Click;
		componentResourceManager.ApplyResources(btAddToFirewall, "btAddToFirewall");
		btAddToFirewall.Name = "btAddToFirewall";
		btAddToFirewall.UseVisualStyleBackColor = true;
		btAddToFirewall.Click += btAddToFirewall_Click;
		componentResourceManager.ApplyResources(ckRestartOnCamConfigChanged, "ckRestartOnCamConfigChanged");
		ckRestartOnCamConfigChanged.Name = "ckRestartOnCamConfigChanged";
		ckRestartOnCamConfigChanged.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources(this, "$this");
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.Controls.Add(ckRestartOnCamConfigChanged);
		base.Controls.Add(btAddToFirewall);
		base.Controls.Add(btReset);
		base.Controls.Add(btShowExample);
		base.Controls.Add(btRenameTest);
		base.Controls.Add(label9);
		base.Controls.Add(tbRenamePassDummy);
		base.Controls.Add(label8);
		base.Controls.Add(tbRenameUser);
		base.Controls.Add(label7);
		base.Controls.Add(tbRenameFile);
		base.Controls.Add(ckRename);
		base.Controls.Add(tbInvalidTrackerId);
		base.Controls.Add(label6);
		base.Controls.Add(tbInvalidLength);
		base.Controls.Add(label5);
		base.Controls.Add(label4);
		base.Controls.Add(tbUdpOpen);
		base.Controls.Add(label3);
		base.Controls.Add(tbTcpOpen);
		base.Controls.Add(tbLicenses);
		base.Controls.Add(label2);
		base.Controls.Add(ckAllowInaccessible);
		base.Controls.Add(gridControl1);
		base.Controls.Add(spPortNr);
		base.Controls.Add(label1);
		base.Name = "qualeliaCaptureCAMInterfaceControl";
		((System.ComponentModel.ISupportInitialize)spPortNr).EndInit();
		((System.ComponentModel.ISupportInitialize)gridControl1).EndInit();
		((System.ComponentModel.ISupportInitialize)gridView1).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}
}
