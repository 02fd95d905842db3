/*
 * A WinForms control that shows per-connection diagnostics in a banded grid and, optionally, a
 * licence-confirmation debug grid grouped by row type. Callers first call AddDiagnosticRequests to
 * build the request list, then pass the returned values to UpdateDiagnoseValue. Value 0 is read as
 * the device diagnosis, and a second value is read as the licence service state only when exactly
 * two values arrive. The extra licence request is added only while LicenceConfirmationEnabled is
 * true. Connection cells get their text and colour in a CustomDrawCell handler, and LicUpdate
 * fills the fixed licence rows by walking them in position order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using qualelia.Controls;
using qualelia.Client.IoManager.qualeliaNetE;
using qualelia.IoConfiguration.qualeliaNetE;

namespace qualelia.Client.IoManager { public class qualeliaNetEDeviceDiagControl : UserControl { 
// Licence debug grid row
private class LicDiagRow
{
	/// <summary>
	/// Value starts at zero, and Type is the group key, because the licence grid groups and sorts
	/// its rows by the Type column.
	/// </summary>
	public LicDiagRow(string name, ushort type)
	{
		this.name = name;
		this.type = type;
		this.val = 0;
	}
	public LicDiagRow()
	{
		this.val = 0;
	}

	public string Name { get { return name; } set { name = value; } }
	public ulong Value { get { return val; } set { val = value; } }
	public ushort Type { get { return type; } set { type = value; } }

	private string name;
	private ulong val;
	private ushort type;
}

/// <summary>
/// Bound to gridCtrlConnections, this list is replaced as a whole only when the number of
/// connections changes, and is otherwise updated in place.
/// </summary>
private List<QualeliaNetEConnectionInfo> RowData = new List<QualeliaNetEConnectionInfo>();

// Licence debug stuff
List<LicDiagRow> LicRowData;
/// <summary>
/// Drives two things: whether AddDiagnosticRequests adds the extra licence request, and whether
/// gbLicDebug is visible.
/// </summary>
bool lic_diag_enable;
/// <summary>
/// Both heights are captured from the resource layout in the constructor and are summed by
/// HeightDiagnose.
/// </summary>
int height_without_lic_diag;
int height_with_lic_diag;
/// <summary>
/// Type values double as indexes into lic_confirmation_group_names: 0 General, 1 Counters, and 2 to
/// 5 for opcodes 0 to 3.
/// </summary>
const ushort TYPE_GENERAL = 0;
const ushort TYPE_COUNTERS = 1;
const ushort TYPE_OPCODE_0 = 2;
const ushort TYPE_OPCODE_1 = 3;
const ushort TYPE_OPCODE_2 = 4;
const ushort TYPE_OPCODE_3 = 5;
string[] lic_confirmation_group_names;
/// <summary>
/// Starts true, so the Value column shows "?" until the first non-null service state arrives.
/// </summary>
bool to_be_cleared = true;

public qualeliaNetEDeviceDiagControl()
{
	//  Required by the windows form designer.
	InitializeComponent();
	// Captions loaded from resources hold a literal backslash-r backslash-n sequence, which is
	// turned into a real line break here.
	foreach (DevExpress.XtraGrid.Views.BandedGrid.GridBand band in gridViewConnections.Bands)
	{
		band.Caption = band.Caption.Replace("\\r\\n", "\r\n");
	}
	foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridViewConnections.Columns)
	{
		column.Caption = column.Caption.Replace("\\r\\n", "\r\n");
	}
	gridCtrlConnections.DataSource = this.RowData;
	// These heights are read after InitializeComponent has applied the resource sizes.
	this.height_without_lic_diag = this.gbQualeliaNetE.Height;
	this.height_with_lic_diag = this.gbLicDebug.Height;

	this.LicenceConfirmationEnabled = false;

	// The row order built here is a contract: LicUpdate writes rows by position, 8 general, then
	// 14 counters, then 5 per opcode, 42 in all. Any change to this order must be mirrored there.
	LicRowData = new List<LicDiagRow>();      // Licence debug DataSource
	gridCtrlDebugLic.DataSource = this.LicRowData;
	LicRowData.Add(new LicDiagRow("Own service ID", TYPE_GENERAL));
	LicRowData.Add(new LicDiagRow("Destination service ID", TYPE_GENERAL));
	LicRowData.Add(new LicDiagRow("State", TYPE_GENERAL));
	LicRowData.Add(new LicDiagRow("Credit", TYPE_GENERAL));
	LicRowData.Add(new LicDiagRow("Current op code", TYPE_GENERAL));
	LicRowData.Add(new LicDiagRow("Offline", TYPE_GENERAL));
	LicRowData.Add(new LicDiagRow("Opcodes total requests", TYPE_GENERAL));
	LicRowData.Add(new LicDiagRow("Opcodes total responses", TYPE_GENERAL));

	// Counter rows are named from INEVERIFIER_SERVICECOUNT values 0 to 13. A value with no enum
	// name gives a row with a null name.
	for (int i = 0; i < 14; ++i)
		LicRowData.Add(new LicDiagRow(Enum.GetName(typeof(INEVERIFIER_SERVICECOUNT), i), TYPE_COUNTERS));

	// Each opcode gets five rows, typed TYPE_OPCODE_0 + i, so opcode 2 uses type 4.
	for (int i = 0; i < 4; ++i)
	{
		LicRowData.Add(new LicDiagRow("Requests", (ushort)(TYPE_OPCODE_0 + i)));
		LicRowData.Add(new LicDiagRow("Responses", (ushort)(TYPE_OPCODE_0 + i)));
		LicRowData.Add(new LicDiagRow("Requests since last entrance", (ushort)(TYPE_OPCODE_0 + i)));
		LicRowData.Add(new LicDiagRow("Responses since last entrance", (ushort)(TYPE_OPCODE_0 + i)));
		LicRowData.Add(new LicDiagRow("Lost responses in sequence", (ushort)(TYPE_OPCODE_0 + i)));
	}

	// Indexed by the Type value, so the order must match the TYPE_ constants.
	lic_confirmation_group_names = new string[6];
	lic_confirmation_group_names[0] = "General";
	lic_confirmation_group_names[1] = "Counters";
	lic_confirmation_group_names[2] = "Opcode 0 state";
	lic_confirmation_group_names[3] = "Opcode 1 state";
	lic_confirmation_group_names[4] = "Opcode 2 state";
	lic_confirmation_group_names[5] = "Opcode 3 state";

	this.gridViewDebugLic.RefreshData();
}

/// <summary>
/// A negative index adds nothing. Otherwise it adds one Other request with the fixed QualeliaNetE
/// identifier. While licence debugging is on, it also adds an Index request with Id 0 at the same
/// offset. Both requests have size 0.
/// </summary>
public virtual void AddDiagnosticRequests(int otherIndex, List<DiagnoseRequest> requests)
{
	if (otherIndex < 0)
		return;

	DiagnoseRequest req = new DiagnoseRequest();
	req.RequestType = DiagnoseRequestType.Other;
	req.Id = (int)QualeliaNetEConfig.GetFixedIdentifier(PcInterfaceType.QualeliaNetE, 0);
	req.Offset = otherIndex;
	req.Size = 0;
	requests.Add(req);

	// Extra request for licence debugger.
	if (this.lic_diag_enable == true)
	{
		DiagnoseRequest req2 = new DiagnoseRequest();
		req2.RequestType = DiagnoseRequestType.Index;
		req2.Id = 0;
		req2.Offset = otherIndex;
		req2.Size = 0;
		requests.Add(req2);
	}
}

/// <summary>
/// Returns quietly on null, empty, or a first value that is not a QualeliaNetE_DeviceDiag.
/// </summary>
public virtual void UpdateDiagnoseValue(object[] diagValues)
{
	if (diagValues == null || diagValues.Length == 0)
		return;
	QualeliaNetE_DeviceDiag diag = diagValues[0] as QualeliaNetE_DeviceDiag;
	if (diag == null)
		return;

	// On a count change, for example 3 to 4 connections, four blank infos are created and the grid
	// is rebound. The loop below then fills them. With an equal count, the existing objects are
	// reused.
	if (diag.Connections.Count != this.RowData.Count)
	{
		this.RowData = new List<QualeliaNetEConnectionInfo>(diag.Connections.Count);
		for (int a = 0; a < diag.Connections.Count; ++a)
			this.RowData.Add(new QualeliaNetEConnectionInfo());
		this.gridCtrlConnections.DataSource = RowData;
	}
	for (int i = 0; i < RowData.Count; ++i)
	{
		RowData[i].UpdateInfo(diag.Connections[i]);
	}

	// A repaint is needed because the cell texts are computed in
	// OnViewConfirmationCellDisplayText, not read from bound fields.
	this.gridViewConnections.Invalidate();
	// Shows "0" when there is no input connection.
	this.tbLostImages.Text = (diag.InputConnection != null) ? diag.InputConnection.LostImages.ToString() : "0";


	// Do the extra stuff for the licence debugger:
	if (diagValues.Length == 2)
	if (LicUpdate(diagValues[1] as INEVERIFIER_SERVICE_STATE) == true)
	{
		// Licence rows are repainted only when LicUpdate reports a change. This includes the
		// switch to "?" when the status goes missing.
		gridViewDebugLic.InvalidateRows();
	}
}

/// <summary>
/// The row colour follows a precedence: unconfigured is grey, then disconnected is red, then
/// unhealthy is orange, otherwise green. Unconfigured rows show "?" in every column. Reaction times
/// get three decimals, so 1.5 shows as "1.500 ms".
/// </summary>
private void OnViewConfirmationCellDisplayText(object sender, RowCellCustomDrawEventArgs e)
{
	DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
	if (view == null)
		return;
	QualeliaNetEConnectionInfo c = view.GetRow(e.RowHandle) as QualeliaNetEConnectionInfo;
	if (c == null)
		return;

	if (!c.Configured)
		e.Appearance.BackColor = System.Drawing.Color.Gainsboro;
	else if (!c.Connected)
		e.Appearance.BackColor = System.Drawing.Color.Red;
	else if (!c.Healthy)
		e.Appearance.BackColor = System.Drawing.Color.Orange;
	else
		e.Appearance.BackColor = System.Drawing.Color.PaleGreen;

	e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
	if (c.Configured)
	{
		if (e.Column == this.colConnection)
		{
			e.DisplayText = c.Direction + " (" + c.ConnType + ")";
		}
		else if (e.Column == this.colPhase)
		{
			e.DisplayText = c.Phase.ToString();
		}
		else if (e.Column == this.colConnsOk)
		{
			e.DisplayText = c.ConnectionOk.ToString();
		}
		else if (e.Column == this.colConnTries)
		{
			e.DisplayText = c.ConnectionTries.ToString();
		}
		else if (e.Column == this.colDisconnects)
		{
			e.DisplayText = c.Disconnects.ToString();
		}
		else if (e.Column == this.colReactAct)
		{
			e.DisplayText = c.ReactionTimeAct.ToString("f3") + " ms";
		}
		else if (e.Column == this.colReactMin)
		{
			e.DisplayText = c.ReactionTimeMin.ToString("f3") + " ms";
		}
		else if (e.Column == this.colReactMax)
		{
			e.DisplayText = c.ReactionTimeMax.ToString("f3") + " ms";
		}
		else
		{
			e.DisplayText = "?";
		}
	}
	else
	{
		e.DisplayText = "?";
	}
}

#region Licence debugger
/// <summary>
/// Only toggles visibility. The licence row values are left as they are.
/// </summary>
public bool LicenceConfirmationEnabled
{
	get { return lic_diag_enable; }
	set
	{
		lic_diag_enable = value;
		gbLicDebug.Visible = lic_diag_enable;
	}
}
/// <summary>
/// For example, with 200 and 150 this gives 350 when enabled and 200 when disabled.
/// </summary>
public int HeightDiagnose
{
	get { return height_without_lic_diag + ((lic_diag_enable == true) ? height_with_lic_diag : 0); }
}
/// <summary>
/// The row handle is mapped to the data-source index because grouping and sorting change the
/// visible order. The Value column shows "?" while to_be_cleared is set, and every cell is painted
/// grey.
/// </summary>
void OnLicDebugCellClick(object sender, RowCellCustomDrawEventArgs e)
{
	GridView grid = sender as GridView;

	if (!grid.IsDataRow(e.RowHandle))
		return;

	int row = grid.GetDataSourceRowIndex(e.RowHandle);

	ulong val = LicRowData[row].Value;

	if (e.Column == this.colValue)
	{
		if (to_be_cleared == true)
			e.DisplayText = "?";
		else
			e.DisplayText = val.ToString();
	}

	e.Appearance.BackColor = System.Drawing.Color.Gainsboro;
}
/// <summary>
/// Only group rows of the Type column are relabelled. Group row handles run -1, -2 and so on, so
/// Math.Abs minus 1 gives 0, 1 and so on. For example, handle -3 shows "Opcode 0 state". This
/// matches the names only while the groups are sorted ascending by type and all six types have
/// rows.
/// </summary>
void OnLicCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
{
	int group_number;

	if (e.Column != this.colType)
		return;
	if (e.Column.GroupIndex < 0 || !e.IsForGroupRow)
		return;

	group_number = e.GroupRowHandle;
	group_number = Math.Abs(group_number) - 1;
	e.DisplayText = lic_confirmation_group_names[group_number];
}
/// <summary>
/// A null status sets to_be_cleared and returns true only on the first such transition, so repeated
/// nulls do not repaint. A non-null status clears the flag and copies each field into the row at
/// the matching position. It returns true if any value changed.
/// </summary>
bool LicUpdate(INEVERIFIER_SERVICE_STATE status)
{
	if (status == null)
	{
		if (to_be_cleared == false)
		{
			to_be_cleared = true;
			return true;
		}
		return false;
	}

	to_be_cleared = false;

	bool update = false;
	int i = 0;

	// update general fields
	if (LicRowData[i].Value != status.OwnSrvId)
	{
		LicRowData[i].Value = status.OwnSrvId;
		update = true;
	}
	i++;

	if (LicRowData[i].Value != status.DestSrvId)
	{
		LicRowData[i].Value = status.DestSrvId;
		update = true;
	}
	i++;

	// State is cast through int to uint before being compared with the ulong Value.
	if (LicRowData[i].Value != (uint)(int)(status.State))
	{
		LicRowData[i].Value = (uint)(int)(status.State);
		update = true;
	}
	i++;

	if (LicRowData[i].Value != (ulong)(status.Credit))
	{
		LicRowData[i].Value = (ulong)(status.Credit);
		update = true;
	}
	i++;

	if (LicRowData[i].Value != status.CurrOpcode)
	{
		LicRowData[i].Value = (status.CurrOpcode);
		update = true;
	}
	i++;

	if (LicRowData[i].Value != status.Offline)
	{
		LicRowData[i].Value = status.Offline;
		update = true;
	}
	i++;

	// Totals are summed over the four opcodes. For example, requests 10, 5, 0 and 2 give 17.
	ulong temp_reqs = 0, temp_resp = 0;
	for (int j = 0; j < 4; j++)
	{
		temp_reqs += status.Opcode[j].Requests;
		temp_resp += status.Opcode[j].Responses;
	}

	if (LicRowData[i].Value != temp_reqs)
	{
		LicRowData[i].Value = temp_reqs;
		update = true;
	}
	i++;

	if (LicRowData[i].Value != temp_resp)
	{
		LicRowData[i].Value = temp_resp;
		update = true;
	}
	i++;

	// update counters
	for (int j = 0; j < 14; j++)
	{
		// Counter values go to rows 8 to 21, in enum order.
		if (LicRowData[i].Value != status.Counters[j])
		{
			LicRowData[i].Value = status.Counters[j];
			update = true;
		}
		i++;
	}

	// update opcodes
	for (int j = 0; j < 4; j++)
	{
		// Per opcode, the five values go to rows 22 to 41, in the same order as the constructor
		// added them.
		if (LicRowData[i].Value != (ulong)(status.Opcode[j].Requests))
		{
			LicRowData[i].Value = (status.Opcode[j].Requests);
			update = true;
		}
		i++;

		if (LicRowData[i].Value != (ulong)(status.Opcode[j].Responses))
		{
			LicRowData[i].Value = (status.Opcode[j].Responses);
			update = true;
		}
		i++;

		if (LicRowData[i].Value != (ulong)(status.Opcode[j].Req))
		{
			LicRowData[i].Value = (status.Opcode[j].Req);
			update = true;
		}
		i++;

		if (LicRowData[i].Value != (ulong)(status.Opcode[j].Resp))
		{
			LicRowData[i].Value = (status.Opcode[j].Resp);
			update = true;
		}
		i++;

		if (LicRowData[i].Value != (ulong)(status.Opcode[j].LostInSeq))
		{
			LicRowData[i].Value = (status.Opcode[j].LostInSeq);
			update = true;
		}
		i++;
	}

	return update;
}
#endregion

#region Component Designer generated code
/// <summary>
/// Disposed in Dispose when disposing is true.
/// </summary>
private System.ComponentModel.IContainer components = null;
private System.Windows.Forms.GroupBox gbQualeliaNetE;
private System.Windows.Forms.TextBox tbLostImages;
private System.Windows.Forms.Label label1;
private DevExpress.XtraGrid.GridControl gridCtrlConnections;
private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView gridViewConnections;
private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colConnection;
private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colPhase;
private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colConnsOk;
private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colConnTries;
private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colDisconnects;
private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colReactAct;
private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colReactMin;
private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colReactMax;
private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBandConnection;
private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBandPhase;
private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBandConnEst;
private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBandConnAtt;
private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBandDisconnects;
private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBandReaction;
private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBandReactAct;
private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBandReactMin;
private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBandReactMax;
private System.Windows.Forms.GroupBox gbLicDebug;
protected DevExpress.XtraGrid.GridControl gridCtrlDebugLic;
protected DevExpress.XtraGrid.Views.Grid.GridView gridViewDebugLic;
protected DevExpress.XtraGrid.Columns.GridColumn colName;
protected DevExpress.XtraGrid.Columns.GridColumn colValue;
protected DevExpress.XtraGrid.Columns.GridColumn colType;

protected override void Dispose(bool disposing)
{
	if (disposing && components != null)
	{
		components.Dispose();
	}
	base.Dispose(disposing);
}

/// <summary>
/// Layout and texts come from the resource file. Both grids are read-only and route cell painting
/// through CustomDrawCell handlers. The licence grid binds its columns to the LicDiagRow properties
/// by field name, and is grouped by colType (GroupCount 1) and sorted ascending, which
/// OnLicCustomColumnDisplayText relies on.
/// </summary>
private void InitializeComponent()
{
	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(qualeliaNetEDeviceDiagControl));
	this.gbQualeliaNetE = new System.Windows.Forms.GroupBox();
	this.tbLostImages = new System.Windows.Forms.TextBox();
	this.label1 = new System.Windows.Forms.Label();
	this.gridCtrlConnections = new DevExpress.XtraGrid.GridControl();
	this.gridViewConnections = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
	this.gridBandConnection = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
	this.colConnection = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
	this.gridBandPhase = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
	this.colPhase = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
	this.gridBandConnEst = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
	this.colConnsOk = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
	this.gridBandConnAtt = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
	this.colConnTries = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
	this.gridBandDisconnects = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
	this.colDisconnects = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
	this.gridBandReaction = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
	this.gridBandReactAct = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
	this.colReactAct = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
	this.gridBandReactMin = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
	this.colReactMin = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
	this.gridBandReactMax = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
	this.colReactMax = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
	this.gbLicDebug = new System.Windows.Forms.GroupBox();
	this.gridCtrlDebugLic = new DevExpress.XtraGrid.GridControl();
	this.gridViewDebugLic = new DevExpress.XtraGrid.Views.Grid.GridView();
	this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
	this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
	this.colType = new DevExpress.XtraGrid.Columns.GridColumn();
	this.gbQualeliaNetE.SuspendLayout();
	((System.ComponentModel.ISupportInitialize)(this.gridCtrlConnections)).BeginInit();
	((System.ComponentModel.ISupportInitialize)(this.gridViewConnections)).BeginInit();
	this.gbLicDebug.SuspendLayout();
	((System.ComponentModel.ISupportInitialize)(this.gridCtrlDebugLic)).BeginInit();
	((System.ComponentModel.ISupportInitialize)(this.gridViewDebugLic)).BeginInit();
	this.SuspendLayout();
	// 
	// gbQualeliaNetE
	// 
	this.gbQualeliaNetE.Controls.Add(this.tbLostImages);
	this.gbQualeliaNetE.Controls.Add(this.label1);
	this.gbQualeliaNetE.Controls.Add(this.gridCtrlConnections);
	resources.ApplyResources(this.gbQualeliaNetE, "gbQualeliaNetE");
	this.gbQualeliaNetE.Name = "gbQualeliaNetE";
	this.gbQualeliaNetE.TabStop = false;
	// 
	// tbLostImages
	// 
	resources.ApplyResources(this.tbLostImages, "tbLostImages");
	this.tbLostImages.Name = "tbLostImages";
	this.tbLostImages.ReadOnly = true;
	// 
	// label1
	// 
	resources.ApplyResources(this.label1, "label1");
	this.label1.Name = "label1";
	// 
	// gridCtrlConnections
	// 
	resources.ApplyResources(this.gridCtrlConnections, "gridCtrlConnections");
	this.gridCtrlConnections.MainView = this.gridViewConnections;
	this.gridCtrlConnections.Name = "gridCtrlConnections";
	this.gridCtrlConnections.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
		this.gridViewConnections});
	// 
	// gridViewConnections
	// 
	this.gridViewConnections.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
		this.gridBandConnection,
		this.gridBandPhase,
		this.gridBandConnEst,
		this.gridBandConnAtt,
		this.gridBandDisconnects,
		this.gridBandReaction});
	this.gridViewConnections.ColumnPanelRowHeight = 40;
	this.gridViewConnections.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
		this.colConnection,
		this.colPhase,
		this.colConnsOk,
		this.colConnTries,
		this.colDisconnects,
		this.colReactAct,
		this.colReactMin,
		this.colReactMax});
	this.gridViewConnections.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
	this.gridViewConnections.GridControl = this.gridCtrlConnections;
	this.gridViewConnections.Name = "gridViewConnections";
	this.gridViewConnections.OptionsBehavior.Editable = false;
	this.gridViewConnections.OptionsCustomization.AllowBandMoving = false;
	this.gridViewConnections.OptionsCustomization.AllowColumnMoving = false;
	this.gridViewConnections.OptionsCustomization.AllowFilter = false;
	this.gridViewConnections.OptionsCustomization.AllowGroup = false;
	this.gridViewConnections.OptionsCustomization.AllowQuickHideColumns = false;
	this.gridViewConnections.OptionsCustomization.AllowSort = false;
	this.gridViewConnections.OptionsDetail.AllowZoomDetail = false;
	this.gridViewConnections.OptionsDetail.EnableMasterViewMode = false;
	this.gridViewConnections.OptionsMenu.EnableColumnMenu = false;
	this.gridViewConnections.OptionsMenu.EnableFooterMenu = false;
	this.gridViewConnections.OptionsMenu.EnableGroupPanelMenu = false;
	this.gridViewConnections.OptionsSelection.EnableAppearanceFocusedCell = false;
	this.gridViewConnections.OptionsSelection.EnableAppearanceFocusedRow = false;
	this.gridViewConnections.OptionsSelection.EnableAppearanceHideSelection = false;
	this.gridViewConnections.OptionsSelection.UseIndicatorForSelection = false;
	this.gridViewConnections.OptionsView.ShowColumnHeaders = false;
	this.gridViewConnections.OptionsView.ShowDetailButtons = false;
	this.gridViewConnections.OptionsView.ShowGroupPanel = false;
	this.gridViewConnections.OptionsView.ShowIndicator = false;
	this.gridViewConnections.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnViewConfirmationCellDisplayText);
	// 
	// gridBandConnection
	// 
	resources.ApplyResources(this.gridBandConnection, "gridBandConnection");
	this.gridBandConnection.Columns.Add(this.colConnection);
	this.gridBandConnection.VisibleIndex = 0;
	// 
	// colConnection
	// 
	resources.ApplyResources(this.colConnection, "colConnection");
	this.colConnection.Name = "colConnection";
	// 
	// gridBandPhase
	// 
	resources.ApplyResources(this.gridBandPhase, "gridBandPhase");
	this.gridBandPhase.Columns.Add(this.colPhase);
	this.gridBandPhase.VisibleIndex = 1;
	// 
	// colPhase
	// 
	resources.ApplyResources(this.colPhase, "colPhase");
	this.colPhase.Name = "colPhase";
	// 
	// gridBandConnEst
	// 
	resources.ApplyResources(this.gridBandConnEst, "gridBandConnEst");
	this.gridBandConnEst.Columns.Add(this.colConnsOk);
	this.gridBandConnEst.VisibleIndex = 2;
	// 
	// colConnsOk
	// 
	resources.ApplyResources(this.colConnsOk, "colConnsOk");
	this.colConnsOk.Name = "colConnsOk";
	// 
	// gridBandConnAtt
	// 
	resources.ApplyResources(this.gridBandConnAtt, "gridBandConnAtt");
	this.gridBandConnAtt.Columns.Add(this.colConnTries);
	this.gridBandConnAtt.VisibleIndex = 3;
	// 
	// colConnTries
	// 
	resources.ApplyResources(this.colConnTries, "colConnTries");
	this.colConnTries.Name = "colConnTries";
	// 
	// gridBandDisconnects
	// 
	resources.ApplyResources(this.gridBandDisconnects, "gridBandDisconnects");
	this.gridBandDisconnects.Columns.Add(this.colDisconnects);
	this.gridBandDisconnects.VisibleIndex = 4;
	// 
	// colDisconnects
	// 
	resources.ApplyResources(this.colDisconnects, "colDisconnects");
	this.colDisconnects.Name = "colDisconnects";
	// 
	// gridBandReaction
	// 
	resources.ApplyResources(this.gridBandReaction, "gridBandReaction");
	this.gridBandReaction.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
		this.gridBandReactAct,
		this.gridBandReactMin,
		this.gridBandReactMax});
	this.gridBandReaction.VisibleIndex = 5;
	// 
	// gridBandReactAct
	// 
	resources.ApplyResources(this.gridBandReactAct, "gridBandReactAct");
	this.gridBandReactAct.Columns.Add(this.colReactAct);
	this.gridBandReactAct.VisibleIndex = 0;
	// 
	// colReactAct
	// 
	resources.ApplyResources(this.colReactAct, "colReactAct");
	this.colReactAct.Name = "colReactAct";
	// 
	// gridBandReactMin
	// 
	resources.ApplyResources(this.gridBandReactMin, "gridBandReactMin");
	this.gridBandReactMin.Columns.Add(this.colReactMin);
	this.gridBandReactMin.VisibleIndex = 1;
	// 
	// colReactMin
	// 
	resources.ApplyResources(this.colReactMin, "colReactMin");
	this.colReactMin.Name = "colReactMin";
	// 
	// gridBandReactMax
	// 
	resources.ApplyResources(this.gridBandReactMax, "gridBandReactMax");
	this.gridBandReactMax.Columns.Add(this.colReactMax);
	this.gridBandReactMax.VisibleIndex = 2;
	// 
	// colReactMax
	// 
	resources.ApplyResources(this.colReactMax, "colReactMax");
	this.colReactMax.Name = "colReactMax";
	// 
	// gbLicDebug
	// 
	this.gbLicDebug.Controls.Add(this.gridCtrlDebugLic);
	resources.ApplyResources(this.gbLicDebug, "gbLicDebug");
	this.gbLicDebug.Name = "gbLicDebug";
	this.gbLicDebug.TabStop = false;
	// 
	// gridCtrlDebugLic
	// 
	resources.ApplyResources(this.gridCtrlDebugLic, "gridCtrlDebugLic");
	this.gridCtrlDebugLic.MainView = this.gridViewDebugLic;
	this.gridCtrlDebugLic.Name = "gridCtrlDebugLic";
	this.gridCtrlDebugLic.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
		this.gridViewDebugLic});
	// 
	// gridViewDebugLic
	// 
	this.gridViewDebugLic.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("diagGridView.Appearance.Row.BackColor")));
	this.gridViewDebugLic.Appearance.Row.Options.UseBackColor = true;
	this.gridViewDebugLic.Appearance.Row.Options.UseTextOptions = true;
	this.gridViewDebugLic.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
	this.gridViewDebugLic.ColumnPanelRowHeight = 40;
	this.gridViewDebugLic.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
		this.colName,
		this.colValue,
		this.colType});
	this.gridViewDebugLic.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
	this.gridViewDebugLic.GridControl = this.gridCtrlDebugLic;
	this.gridViewDebugLic.GroupCount = 1;
	resources.ApplyResources(this.gridViewDebugLic, "gridViewDebugLic");
	this.gridViewDebugLic.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
	this.gridViewDebugLic.IndicatorWidth = 24;
	this.gridViewDebugLic.Name = "gridViewDebugLic";
	this.gridViewDebugLic.OptionsBehavior.AutoExpandAllGroups = true;
	this.gridViewDebugLic.OptionsBehavior.AutoPopulateColumns = false;
	this.gridViewDebugLic.OptionsBehavior.AutoSelectAllInEditor = false;
	this.gridViewDebugLic.OptionsBehavior.AutoUpdateTotalSummary = false;
	this.gridViewDebugLic.OptionsBehavior.Editable = false;
	this.gridViewDebugLic.OptionsBehavior.KeepGroupExpandedOnSorting = false;
	this.gridViewDebugLic.OptionsCustomization.AllowColumnMoving = false;
	this.gridViewDebugLic.OptionsCustomization.AllowFilter = false;
	this.gridViewDebugLic.OptionsCustomization.AllowSort = false;
	this.gridViewDebugLic.OptionsDetail.AllowZoomDetail = false;
	this.gridViewDebugLic.OptionsDetail.EnableMasterViewMode = false;
	this.gridViewDebugLic.OptionsMenu.EnableColumnMenu = false;
	this.gridViewDebugLic.OptionsMenu.EnableFooterMenu = false;
	this.gridViewDebugLic.OptionsMenu.EnableGroupPanelMenu = false;
	this.gridViewDebugLic.OptionsNavigation.AutoMoveRowFocus = false;
	this.gridViewDebugLic.OptionsNavigation.UseTabKey = false;
	this.gridViewDebugLic.OptionsPrint.AutoWidth = false;
	this.gridViewDebugLic.OptionsPrint.ExpandAllGroups = false;
	this.gridViewDebugLic.OptionsPrint.PrintFooter = false;
	this.gridViewDebugLic.OptionsPrint.PrintGroupFooter = false;
	this.gridViewDebugLic.OptionsPrint.PrintHeader = false;
	this.gridViewDebugLic.OptionsPrint.PrintHorzLines = false;
	this.gridViewDebugLic.OptionsPrint.PrintVertLines = false;
	this.gridViewDebugLic.OptionsSelection.EnableAppearanceFocusedCell = false;
	this.gridViewDebugLic.OptionsSelection.EnableAppearanceFocusedRow = false;
	this.gridViewDebugLic.OptionsSelection.EnableAppearanceHideSelection = false;
	this.gridViewDebugLic.OptionsView.ShowColumnHeaders = false;
	this.gridViewDebugLic.OptionsView.ShowDetailButtons = false;
	this.gridViewDebugLic.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
	this.gridViewDebugLic.OptionsView.ShowGroupPanel = false;
	this.gridViewDebugLic.OptionsView.ShowIndicator = false;
	this.gridViewDebugLic.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
	this.gridViewDebugLic.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
		new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colType, DevExpress.Data.ColumnSortOrder.Ascending)});
	this.gridViewDebugLic.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnLicDebugCellClick);
	this.gridViewDebugLic.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.OnLicCustomColumnDisplayText);
	// 
	// colName
	// 
	resources.ApplyResources(this.colName, "colName");
	this.colName.FieldName = "Name";
	this.colName.Name = "colName";
	this.colName.UnboundType = DevExpress.Data.UnboundColumnType.String;
	// 
	// colValue
	// 
	resources.ApplyResources(this.colValue, "colValue");
	this.colValue.FieldName = "Value";
	this.colValue.Name = "colValue";
	this.colValue.OptionsColumn.FixedWidth = true;
	this.colValue.UnboundType = DevExpress.Data.UnboundColumnType.String;
	// 
	// colType
	// 
	this.colType.FieldName = "Type";
	this.colType.Name = "colType";
	this.colType.OptionsColumn.AllowEdit = false;
	this.colType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
	resources.ApplyResources(this.colType, "colType");
	// 
	// qualeliaNetEDeviceDiagControl
	// 
	resources.ApplyResources(this, "$this");
	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	this.Controls.Add(this.gbQualeliaNetE);
	this.Controls.Add(this.gbLicDebug);
	this.Name = "qualeliaNetEDeviceDiagControl";
	this.gbQualeliaNetE.ResumeLayout(false);
	this.gbQualeliaNetE.PerformLayout();
	((System.ComponentModel.ISupportInitialize)(this.gridCtrlConnections)).EndInit();
	((System.ComponentModel.ISupportInitialize)(this.gridViewConnections)).EndInit();
	this.gbLicDebug.ResumeLayout(false);
	((System.ComponentModel.ISupportInitialize)(this.gridCtrlDebugLic)).EndInit();
	((System.ComponentModel.ISupportInitialize)(this.gridViewDebugLic)).EndInit();
	this.ResumeLayout(false);
}
#endregion
} }
