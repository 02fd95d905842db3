/*
 * Shows one configured device's slot table in a banded DevExpress grid and sends commands to the
 * device from four buttons. SetConfig stores the device and its board index, and both
 * UpdateDiagnostics and button_Click read them, so SetConfig has to run first. UpdateDiagnostics
 * registers a PN diagnose request with the provider. button_Click builds a CPNDiagCommand for the
 * pressed button, sends it through an IDiagnoseProvider3 and reports the reply's error code.
 * UpdateSlots copies native slot records into PNSlotInfo rows, and the grid's custom-draw and
 * tooltip handlers read those rows to color cells and show state tooltips.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.Client.IoManager.Dpms;
using qualelia.Client.IoManager.Dpms.PN;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public partial class PNBusControl : UserControl, IIoControl, IPageControl
{
	/// <summary>
	/// Board index set by SetConfig; it is sent as the Offset of the diagnose request and as the
	/// board argument of every command.
	/// </summary>
	protected int m_unRefBoardIndex;

	protected IocashPNInet m_Device;

	/// <summary>
	/// Rows bound as the grid's DataSource. The constructor starts it as an empty array, and
	/// UpdateSlots replaces it only when the slot count changes.
	/// </summary>
	private PNSlotInfo[] _slots;

	/// <summary>
	/// Tooltip built for the last hovered cell and handed out again while the mouse stays on that
	/// cell.
	/// </summary>
	protected DevExpress.Utils.ToolTipControlInfo m_lastToolTipInfo;

	private System.ComponentModel.IContainer components;

	private System.Windows.Forms.TextBox tbStatus;

	private System.Windows.Forms.Label label5;

	private System.Windows.Forms.Label label1;

	private System.Windows.Forms.TextBox tbMac;

	private DevExpress.XtraGrid.GridControl grid;

	private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit readonlyTextEdit;

	private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit centeredTextEdit;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView bandedGridView1;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colSlotNr;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colModId;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAplRel;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colOutputLen;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colOutState;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand8;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colInputLen;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand10;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colInState;

	private System.Windows.Forms.Label label6;

	private System.Windows.Forms.TextBox tbDevName;

	protected DevExpress.Utils.ToolTipController toolTipController;

	private System.Windows.Forms.Button btSetName;

	private System.Windows.Forms.Button btReset;

	private System.Windows.Forms.Button btReboot;

	private System.Windows.Forms.Label lbIp1;

	private System.Windows.Forms.TextBox tbIpAddress;

	private System.Windows.Forms.Label lbSubnet;

	private System.Windows.Forms.TextBox tbSubnet;

	private System.Windows.Forms.Label lbIp3;

	private System.Windows.Forms.TextBox tbGateway;

	private System.Windows.Forms.Button btChangeMode;

	private System.Windows.Forms.Label label2;

	private System.Windows.Forms.TextBox tbMode;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colOutCycle;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colInCycle;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand2;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand3;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand4;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand6;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand7;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand12;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand5;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand9;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand11;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand13;

	private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;

	/// <summary>
	/// Id returned by SetRequests; it stays -1 until a registration succeeds and keeps its old
	/// value when one fails.
	/// </summary>
	protected int m_iDiagRequestId = -1;

	/// <summary>
	/// Row handle and column AbsoluteIndex of the last hovered cell. The -1 start makes the first
	/// hover always build tooltip info.
	/// </summary>
	protected int lastSelectedRow = -1;

	protected int lastSelectedCol = -1;

	/// <summary>
	/// If _cfg is not an IoConfigNode, the as-cast yields null and reading Entry throws. If the
	/// entry is not an IocashPNInet, m_Device becomes null, which UpdateDiagnostics treats as
	/// nothing to do. _deviceIndex must be a boxed int or the unboxing cast throws.
	/// </summary>
	public void SetConfig(object _cfg, object _deviceIndex)
	{
		m_Device = (_cfg as IoConfigNode).Entry as IocashPNInet;
		m_unRefBoardIndex = (int)_deviceIndex;
	}

	public void FillControl()
	{
	}

	/// <summary>
	/// Any exception from building or registering the request is logged at debug level and
	/// swallowed, so a failing provider does not break the page.
	/// </summary>
	public void UpdateDiagnostics(IDiagnoseProvider _prov)
	{
		if (m_Device == null || m_Device.IsUninitialized())
		{
			return;
		}
		try
		{
			// Passed by ref so GenerateDiagRequests can replace the default before SetRequests
			// receives it.
			int scanTime = 250;
			List<DiagnoseRequest> list = new List<DiagnoseRequest>();
			GenerateDiagRequests(_prov, list, ref scanTime);
			m_iDiagRequestId = _prov.SetRequests(list.ToArray(), scanTime);
		}
		catch (Exception ex)
		{
			qualeliaLogger.DebugFormat(ex.Message);
		}
	}

	/// <summary>
	/// Adds exactly one PN request, whose Id is the device's diag index looked up by IP address and
	/// whose Size is 0, and sets the scan time to 250. It reads Links[0], so a device without links
	/// throws here, and the caller catches and logs that.
	/// </summary>
	protected void GenerateDiagRequests(IDiagnoseProvider _prov, List<DiagnoseRequest> _requests, ref int scanTime)
	{
		qualelia.IoConfiguration.PhysId physId = m_Device.Links[0].iocj;
		physId.Position = 1;
		_ = (int)physId;
		_requests.Add(new DiagnoseRequest
		{
			RequestType = DiagnoseRequestType.PN,
			Id = qualelia.ServerConfig.DpmsDeviceControl.GetDeviceDiagIndex(m_Device.IpAddress, DpDiagDeviceType.PN, _prov as IDiagnoseProvider3),
			Offset = m_unRefBoardIndex,
			Size = 0
		});
		scanTime = 250;
	}

	/// <summary>
	/// Looks up the resource "PNDeviceStatus" plus the state number. A missing entry gives the
	/// generic unknown text in light gray, and a found one takes its color from the switch. Bit 0
	/// of diag appends the diagnosis-available text and lifts any non-red color to yellow. Example:
	/// state 2 with diag 1 gives "&lt;text&gt; (2), &lt;diag text&gt;" and turns Lime into Yellow.
	/// </summary>
	private string StateText(byte state, ushort diag, out Color color)
	{
		string text = null;
		if (!IocaExpertResources.TryGetString("PNDeviceStatus" + state, out text))
		{
			text = IocaExpertResources.GetString("PNDeviceStatusUnknown");
			color = Color.LightGray;
		}
		else
		{
			switch (state)
			{
			case 1:
				color = Color.Red;
				break;
			case 2:
				color = Color.Lime;
				break;
			case 8:
			case 9:
				color = Color.Yellow;
				break;
			case 10:
				color = Color.Lime;
				break;
			default:
				color = Color.Red;
				break;
			}
		}
		text = text + " (" + state + ")";
		if ((diag & 1) != 0)
		{
			text = text + ", " + qualelia.Client.IOManagerResources.PNDiagnosisAvailable;
			if (color != Color.Red)
			{
				color = Color.Yellow;
			}
		}
		return text;
	}

	/// <summary>
	/// True only for states 8, 9 and 10.
	/// </summary>
	private bool IsPrimary(byte state)
	{
		if (state != 10 && state != 9)
		{
			return state == 8;
		}
		return true;
	}

	/// <summary>
	/// pSlot must point to nSlots consecutive records. When the count differs from the current
	/// rows, fresh rows are built and rebound so the grid rebuilds them. Otherwise the rows are
	/// updated in place, and LayoutChanged runs only if at least one row reports a change, which
	/// avoids a redraw on every poll.
	/// </summary>
	private unsafe void UpdateSlots(PNSlotInfoData* pSlot, int nSlots, PNApplicationRelationData* pARs)
	{
		if (_slots.Length != nSlots)
		{
			PNSlotInfo[] array = new PNSlotInfo[nSlots];
			for (int i = 0; i < nSlots; i++)
			{
				array[i] = new PNSlotInfo();
				array[i].Update(pSlot, pARs);
				// Pointer arithmetic moves one whole PNSlotInfoData record forward.
				pSlot++;
			}
			_slots = array;
			this.grid.DataSource = _slots;
			return;
		}
		bool flag = false;
		for (int j = 0; j < nSlots; j++)
		{
			if (_slots[j].Update(pSlot, pARs))
			{
				flag = true;
			}
			pSlot++;
		}
		if (flag)
		{
			this.bandedGridView1.LayoutChanged();
		}
	}

	/// <summary>
	/// For data rows only (handle 0 or above), this paints the indicator cell with no text or image
	/// and sets Handled so the grid skips its own indicator drawing. Negative handles keep the
	/// default look.
	/// </summary>
	private void bandedGridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
	{
		if (!(sender is GridView gridView) || e.RowHandle < 0 || gridView == null)
		{
			return;
		}
		e.Info.DisplayText = null;
		e.Info.ImageIndex = -1;
		e.Painter.DrawObject(e.Info);
		e.Handled = true;
	}

	/// <summary>
	/// Input-side cells are blanked on a control-colored background when InLen is 0, and
	/// output-side cells when OutLen is 0. All other cells take the row's Color. Example: OutLen 8
	/// and InLen 0 gives blank gray input length, state and cycle cells, and colored output cells.
	/// </summary>
	private void bandedGridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
	{
		PNSlotInfo pNSlotInfo = bandedGridView1.GetRow(e.RowHandle) as PNSlotInfo;
		if (pNSlotInfo != null)
		{
			if ((pNSlotInfo.InLen == 0 && (e.Column == colInputLen || e.Column == colInState || e.Column == colInCycle)) || (pNSlotInfo.OutLen == 0 && (e.Column == colOutputLen || e.Column == colOutState || e.Column == colOutCycle)))
			{
				e.Appearance.BackColor = SystemColors.Control;
				e.DisplayText = "";
			}
			else
			{
				e.Appearance.BackColor = pNSlotInfo.Color;
			}
		}
	}

	/// <summary>
	/// Tooltip info is rebuilt only when the hovered row or column changes. Its key joins hit test,
	/// row handle and column caption, so the controller treats each cell as a separate object. Only
	/// the InState and OutState columns with a non-empty tooltip text produce one; otherwise e.Info
	/// is left unset and nothing shows.
	/// </summary>
	private void grid_ToolTipControllerGetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
	{
		if (e.SelectedControl != grid)
		{
			return;
		}
		GridView gridView = grid.GetViewAt(e.ControlMousePosition) as GridView;
		if (gridView == null)
		{
			return;
		}
		DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo gridHitInfo = gridView.CalcHitInfo(e.ControlMousePosition);
		if (gridHitInfo.InRow)
		{
			// A hit with no column, such as the row indicator, is tracked as column -1.
			int num = ((gridHitInfo.Column != null) ? gridHitInfo.Column.AbsoluteIndex : (-1));
			if (lastSelectedRow != gridHitInfo.RowHandle || num != lastSelectedCol)
			{
				lastSelectedRow = gridHitInfo.RowHandle;
				lastSelectedCol = num;
				m_lastToolTipInfo = null;
				if (gridView.GetRow(gridHitInfo.RowHandle) is PNSlotInfo pNSlotInfo)
				{
					if (gridHitInfo.Column == colInState && !string.IsNullOrEmpty(pNSlotInfo.InStateTooltip))
					{
						m_lastToolTipInfo = new DevExpress.Utils.ToolTipControlInfo(gridHitInfo.HitTest.ToString() + lastSelectedRow + gridHitInfo.Column.Caption, pNSlotInfo.InStateTooltip);
					}
					else if (gridHitInfo.Column == colOutState && !string.IsNullOrEmpty(pNSlotInfo.OutStateTooltip))
					{
						m_lastToolTipInfo = new DevExpress.Utils.ToolTipControlInfo(gridHitInfo.HitTest.ToString() + lastSelectedRow + gridHitInfo.Column.Caption, pNSlotInfo.OutStateTooltip);
					}
				}
			}
			if (m_lastToolTipInfo != null)
			{
				e.Info = m_lastToolTipInfo;
			}
		}
	}

	/// <summary>
	/// Handles clicks for all four command buttons. Set Name is refused in PhysicalOrVirtual mode.
	/// Every command then needs a confirmation, a provider that implements IDiagnoseProvider3, and
	/// for Set Name or Change Mode an accepted dialog. Cancelling at any of these steps returns
	/// without sending anything. Any exception, including the unknown-button one, is shown in a
	/// message box.
	/// </summary>
	private void button_Click(object sender, EventArgs e)
	{
		if (!(sender is Button button))
		{
			return;
		}
		try
		{
			if (button == btSetName && m_Device.ioca(m_unRefBoardIndex) == PNDeviceMode.PhysicalOrVirtual)
			{
				MessageBox.Show(IIOManagerPage.ParentForm, IocaExpertResources.GetString("PNAssignNameNotAllowedInSinamicsMode"), button.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			// Button2 is the default, so pressing Enter declines the command.
			if (MessageBox.Show(IIOManagerPage.ParentForm, IocaExpertResources.GetString("PNCommandWarning"), button.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
			{
				return;
			}
			// A provider that is null or lacks IDiagnoseProvider3 ends the click silently.
			IDiagnoseProvider3 diagnoseProvider = IIOManagerPage.ParentForm.iomhb(true) as IDiagnoseProvider3;
			if (diagnoseProvider == null)
			{
				return;
			}
			int iNetId = qualelia.ServerConfig.DpmsDeviceControl.GetDeviceDiagIndex(m_Device.IpAddress, DpDiagDeviceType.PN, diagnoseProvider);
			CPNDiagCommand cPNDiagCommand;
			if (button == btSetName)
			{
				// The command is built before the dialog, and cancelling the dialog drops it.
				cPNDiagCommand = new CPNDiagCommand(iNetId, PNDiagCommandType.SetName, m_unRefBoardIndex);
				using (qualelia.Controls.PNAssignNameForm dlgPNSetName = new qualelia.Controls.PNAssignNameForm())
				{
					dlgPNSetName.NameText = tbDevName.Text;
					if (dlgPNSetName.ShowDialog(IIOManagerPage.ParentForm) != DialogResult.OK)
					{
						return;
					}
					cPNDiagCommand.Argument = dlgPNSetName.NameText;
				}
				// Repaints this control right away, before the wait cursor and the blocking
				// command call.
				Update();
			}
			else if (button == btChangeMode)
			{
				// When IsModeSwitchSupported returns false, a firmware-required message is shown
				// instead of the mode dialog.
				if (!IsModeSwitchSupported(iNetId, diagnoseProvider))
				{
					MessageBox.Show(IIOManagerPage.ParentForm, IocaExpertResources.GetString("PNFirmwareRequired", "v01.04.001"), button.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
				cPNDiagCommand = new CPNDiagCommand(iNetId, PNDiagCommandType.SetMode, m_unRefBoardIndex);
				using (qualelia.Client.iomagv dlgPNDevMode = new qualelia.Client.iomagv())
				{
					// The dialog is preloaded with the current mode. Its result becomes the
					// command argument, which is cast back to PNDeviceMode once the command
					// succeeds.
					dlgPNDevMode.ioma = m_Device.ioca(m_unRefBoardIndex);
					if (dlgPNDevMode.ShowDialog(IIOManagerPage.ParentForm) != DialogResult.OK)
					{
						return;
					}
					cPNDiagCommand.Argument = dlgPNDevMode.ioma;
				}
			}
			else if (button == btReboot)
			{
				cPNDiagCommand = new CPNDiagCommand(iNetId, PNDiagCommandType.Reboot, m_unRefBoardIndex);
			}
			else
			{
				if (button != btReset)
				{
					throw new Exception("Unknown command button");
				}
				cPNDiagCommand = new CPNDiagCommand(iNetId, PNDiagCommandType.Reset, m_unRefBoardIndex);
			}
			using (new WaitCursor())
			{
				// A null reply, or one of another type, ends the click with no message.
				CPNDiagCommandReply cPNDiagCommandReply = diagnoseProvider.DoCommandEx(DiagCommandType.DpmsSpecific, cPNDiagCommand) as CPNDiagCommandReply;
				if (cPNDiagCommandReply == null)
				{
					return;
				}
				if (cPNDiagCommandReply.ErrorCode == 0)
				{
					// Only a successful SetMode changes local state: the mode is stored on the
					// device entry and listeners are notified that the assignment changed.
					if (cPNDiagCommand.CmdType == PNDiagCommandType.SetMode)
					{
						m_Device.SetMode(m_unRefBoardIndex, (PNDeviceMode)cPNDiagCommand.Argument);
						IIOManagerPage.ParentForm.OnIoAssignChanged(m_Device, IoConfigEntry.ModeChanged, (object)m_unRefBoardIndex);
					}
					MessageBox.Show(IIOManagerPage.ParentForm, IocaExpertResources.GetString("PNCommandOk"), button.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					string message;
					// Maps reply codes to messages: -2 uses fixed English text, -1000 and -1001
					// use resource texts, and any other code is formatted into the unknown-error
					// text.
					if (cPNDiagCommandReply.ErrorCode == -2)
					{
						message = "This function is not supported on the device.";
					}
					else if (cPNDiagCommandReply.ErrorCode == -1000)
					{
						message = IocaExpertResources.GetString("PNCommandTimeout");
					}
					else if (cPNDiagCommandReply.ErrorCode == -1001)
					{
						message = IocaExpertResources.GetString("PNCommandNotConnected");
					}
					else
					{
						message = IocaExpertResources.GetString("PNCommandUnknown", cPNDiagCommandReply.ErrorCode);
					}
					MessageBox.Show(IIOManagerPage.ParentForm, message, button.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(IIOManagerPage.ParentForm, ex.Message, button.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
	}

	/// <summary>
	/// Centers the subnet label and its textbox, kept together as a pair, in the gap between the IP
	/// textbox and lbIp3. Example: tbIpAddress.Right 200, lbIp3.Left 500 and a pair 180 wide give
	/// (500-200-180)/2 = 60, so lbSubnet.Left becomes 260. When the result is 0 or less, positions
	/// are left unchanged.
	/// </summary>
	protected override void OnResize(EventArgs e)
	{
		int num = tbSubnet.Right - lbSubnet.Left;
		int num2 = tbSubnet.Left - lbSubnet.Left;
		int num3 = (lbIp3.Left - tbIpAddress.Right - num) / 2;
		if (num3 > 0)
		{
			lbSubnet.Left = tbIpAddress.Right + num3;
			tbSubnet.Left = lbSubnet.Left + num2;
		}
		base.OnResize(e);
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
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PNBusControl));
		this.tbStatus = new System.Windows.Forms.TextBox();
		this.label5 = new System.Windows.Forms.Label();
		this.label1 = new System.Windows.Forms.Label();
		this.tbMac = new System.Windows.Forms.TextBox();
		this.grid = new DevExpress.XtraGrid.GridControl();
		this.bandedGridView1 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
		this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colSlotNr = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.readonlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colModId = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colAplRel = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
		this.gridBand4 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.gridBand6 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colOutputLen = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.gridBand7 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colOutState = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.gridBand12 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colOutCycle = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.gridBand5 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.gridBand9 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colInputLen = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.gridBand11 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colInState = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.gridBand13 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colInCycle = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.centeredTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
		this.label6 = new System.Windows.Forms.Label();
		this.tbDevName = new System.Windows.Forms.TextBox();
		this.btSetName = new System.Windows.Forms.Button();
		this.btReset = new System.Windows.Forms.Button();
		this.btReboot = new System.Windows.Forms.Button();
		this.gridBand8 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.gridBand10 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.lbIp1 = new System.Windows.Forms.Label();
		this.tbIpAddress = new System.Windows.Forms.TextBox();
		this.lbSubnet = new System.Windows.Forms.Label();
		this.tbSubnet = new System.Windows.Forms.TextBox();
		this.lbIp3 = new System.Windows.Forms.Label();
		this.tbGateway = new System.Windows.Forms.TextBox();
		this.btChangeMode = new System.Windows.Forms.Button();
		this.label2 = new System.Windows.Forms.Label();
		this.tbMode = new System.Windows.Forms.TextBox();
		((System.ComponentModel.ISupportInitialize)this.grid).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.bandedGridView1).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.readonlyTextEdit).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.repositoryItemMemoEdit1).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.centeredTextEdit).BeginInit();
		base.SuspendLayout();
		resources.ApplyResources(this.tbStatus, "tbStatus");
		this.tbStatus.Name = "tbStatus";
		this.tbStatus.ReadOnly = true;
		resources.ApplyResources(this.label5, "label5");
		this.label5.Name = "label5";
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		resources.ApplyResources(this.tbMac, "tbMac");
		this.tbMac.Name = "tbMac";
		this.tbMac.ReadOnly = true;
		resources.ApplyResources(this.grid, "grid");
		this.grid.MainView = this.bandedGridView1;
		this.grid.Name = "grid";
		this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[3] { this.readonlyTextEdit, this.centeredTextEdit, this.repositoryItemMemoEdit1 });
		this.grid.ToolTipController = this.toolTipController;
		this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[1] { this.bandedGridView1 });
		this.bandedGridView1.Appearance.EvenRow.BackColor = ((System.Drawing.Color)resources.GetObject("bandedGridView1.Appearance.EvenRow.BackColor"));
		this.bandedGridView1.Appearance.EvenRow.Options.UseBackColor = true;
		this.bandedGridView1.Appearance.OddRow.BackColor = ((System.Drawing.Color)resources.GetObject("bandedGridView1.Appearance.OddRow.BackColor"));
		this.bandedGridView1.Appearance.OddRow.Options.UseBackColor = true;
		this.bandedGridView1.Appearance.Row.Options.UseTextOptions = true;
		this.bandedGridView1.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		this.bandedGridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[5] { this.gridBand1, this.gridBand2, this.gridBand3, this.gridBand4, this.gridBand5 });
		this.bandedGridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[9] { this.colSlotNr, this.colModId, this.colAplRel, this.colOutputLen, this.colInputLen, this.colOutState, this.colInState, this.colOutCycle, this.colInCycle });
		this.bandedGridView1.DetailHeight = 1000;
		this.bandedGridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
		this.bandedGridView1.GridControl = this.grid;
		resources.ApplyResources(this.bandedGridView1, "bandedGridView1");
		this.bandedGridView1.Name = "bandedGridView1";
		this.bandedGridView1.OptionsBehavior.AutoPopulateColumns = false;
		this.bandedGridView1.OptionsBehavior.AutoSelectAllInEditor = false;
		this.bandedGridView1.OptionsBehavior.AutoUpdateTotalSummary = false;
		this.bandedGridView1.OptionsBehavior.Editable = false;
		this.bandedGridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
		this.bandedGridView1.OptionsCustomization.AllowColumnMoving = false;
		this.bandedGridView1.OptionsCustomization.AllowFilter = false;
		this.bandedGridView1.OptionsCustomization.AllowGroup = false;
		this.bandedGridView1.OptionsCustomization.AllowSort = false;
		this.bandedGridView1.OptionsDetail.EnableMasterViewMode = false;
		this.bandedGridView1.OptionsDetail.SmartDetailHeight = true;
		this.bandedGridView1.OptionsMenu.EnableColumnMenu = false;
		this.bandedGridView1.OptionsMenu.EnableFooterMenu = false;
		this.bandedGridView1.OptionsMenu.EnableGroupPanelMenu = false;
		this.bandedGridView1.OptionsPrint.ExpandAllDetails = true;
		this.bandedGridView1.OptionsPrint.PrintDetails = true;
		this.bandedGridView1.OptionsPrint.PrintFooter = false;
		this.bandedGridView1.OptionsPrint.PrintGroupFooter = false;
		this.bandedGridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
		this.bandedGridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
		this.bandedGridView1.OptionsSelection.EnableAppearanceHideSelection = false;
		this.bandedGridView1.OptionsSelection.UseIndicatorForSelection = false;
		this.bandedGridView1.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
		this.bandedGridView1.OptionsView.RowAutoHeight = true;
		this.bandedGridView1.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
		this.bandedGridView1.OptionsView.ShowColumnHeaders = false;
		this.bandedGridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
		this.bandedGridView1.OptionsView.ShowGroupPanel = false;
		this.bandedGridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(bandedGridView1_CustomDrawRowIndicator);
		this.bandedGridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(bandedGridView1_CustomDrawCell);
		resources.ApplyResources(this.gridBand1, "gridBand1");
		this.gridBand1.Columns.Add(this.colSlotNr);
		this.gridBand1.VisibleIndex = 0;
		resources.ApplyResources(this.colSlotNr, "colSlotNr");
		this.colSlotNr.ColumnEdit = this.readonlyTextEdit;
		this.colSlotNr.FieldName = "Slot";
		this.colSlotNr.Name = "colSlotNr";
		this.colSlotNr.OptionsColumn.AllowFocus = false;
		this.colSlotNr.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
		this.colSlotNr.OptionsColumn.ReadOnly = true;
		this.colSlotNr.OptionsColumn.ShowInCustomizationForm = false;
		this.colSlotNr.OptionsFilter.AllowFilter = false;
		resources.ApplyResources(this.readonlyTextEdit, "readonlyTextEdit");
		this.readonlyTextEdit.Name = "readonlyTextEdit";
		this.readonlyTextEdit.ReadOnly = true;
		resources.ApplyResources(this.gridBand2, "gridBand2");
		this.gridBand2.Columns.Add(this.colModId);
		this.gridBand2.VisibleIndex = 1;
		resources.ApplyResources(this.colModId, "colModId");
		this.colModId.ColumnEdit = this.readonlyTextEdit;
		this.colModId.FieldName = "ModuleId";
		this.colModId.Name = "colModId";
		this.colModId.OptionsColumn.AllowFocus = false;
		this.colModId.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
		this.colModId.OptionsColumn.ReadOnly = true;
		this.colModId.OptionsColumn.ShowInCustomizationForm = false;
		this.colModId.OptionsFilter.AllowFilter = false;
		resources.ApplyResources(this.gridBand3, "gridBand3");
		this.gridBand3.Columns.Add(this.colAplRel);
		this.gridBand3.VisibleIndex = 2;
		this.colAplRel.AppearanceCell.Options.UseTextOptions = true;
		this.colAplRel.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
		resources.ApplyResources(this.colAplRel, "colAplRel");
		this.colAplRel.ColumnEdit = this.repositoryItemMemoEdit1;
		this.colAplRel.FieldName = "AplRel";
		this.colAplRel.Name = "colAplRel";
		this.colAplRel.OptionsColumn.AllowFocus = false;
		this.colAplRel.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
		this.colAplRel.OptionsColumn.ReadOnly = true;
		this.colAplRel.OptionsColumn.ShowInCustomizationForm = false;
		this.colAplRel.OptionsFilter.AllowFilter = false;
		this.repositoryItemMemoEdit1.Appearance.Options.UseTextOptions = true;
		this.repositoryItemMemoEdit1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
		this.repositoryItemMemoEdit1.AppearanceReadOnly.Options.UseTextOptions = true;
		this.repositoryItemMemoEdit1.AppearanceReadOnly.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
		this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
		this.repositoryItemMemoEdit1.ReadOnly = true;
		resources.ApplyResources(this.gridBand4, "gridBand4");
		this.gridBand4.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[3] { this.gridBand6, this.gridBand7, this.gridBand12 });
		this.gridBand4.VisibleIndex = 3;
		resources.ApplyResources(this.gridBand6, "gridBand6");
		this.gridBand6.Columns.Add(this.colOutputLen);
		this.gridBand6.VisibleIndex = 0;
		resources.ApplyResources(this.colOutputLen, "colOutputLen");
		this.colOutputLen.ColumnEdit = this.readonlyTextEdit;
		this.colOutputLen.FieldName = "OutLen";
		this.colOutputLen.Name = "colOutputLen";
		this.colOutputLen.OptionsColumn.AllowFocus = false;
		this.colOutputLen.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
		this.colOutputLen.OptionsColumn.ReadOnly = true;
		this.colOutputLen.OptionsColumn.ShowInCustomizationForm = false;
		this.colOutputLen.OptionsFilter.AllowFilter = false;
		resources.ApplyResources(this.gridBand7, "gridBand7");
		this.gridBand7.Columns.Add(this.colOutState);
		this.gridBand7.VisibleIndex = 1;
		resources.ApplyResources(this.colOutState, "colOutState");
		this.colOutState.ColumnEdit = this.readonlyTextEdit;
		this.colOutState.FieldName = "OutState";
		this.colOutState.Name = "colOutState";
		this.colOutState.OptionsColumn.AllowFocus = false;
		this.colOutState.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
		this.colOutState.OptionsColumn.ReadOnly = true;
		this.colOutState.OptionsColumn.ShowInCustomizationForm = false;
		this.colOutState.OptionsFilter.AllowFilter = false;
		resources.ApplyResources(this.gridBand12, "gridBand12");
		this.gridBand12.Columns.Add(this.colOutCycle);
		this.gridBand12.VisibleIndex = 2;
		resources.ApplyResources(this.colOutCycle, "colOutCycle");
		this.colOutCycle.ColumnEdit = this.readonlyTextEdit;
		this.colOutCycle.FieldName = "OutCycle";
		this.colOutCycle.Name = "colOutCycle";
		this.colOutCycle.OptionsColumn.AllowFocus = false;
		this.colOutCycle.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
		this.colOutCycle.OptionsColumn.ReadOnly = true;
		this.colOutCycle.OptionsColumn.ShowInCustomizationForm = false;
		this.colOutCycle.OptionsFilter.AllowFilter = false;
		resources.ApplyResources(this.gridBand5, "gridBand5");
		this.gridBand5.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[3] { this.gridBand9, this.gridBand11, this.gridBand13 });
		this.gridBand5.VisibleIndex = 4;
		resources.ApplyResources(this.gridBand9, "gridBand9");
		this.gridBand9.Columns.Add(this.colInputLen);
		this.gridBand9.VisibleIndex = 0;
		resources.ApplyResources(this.colInputLen, "colInputLen");
		this.colInputLen.ColumnEdit = this.readonlyTextEdit;
		this.colInputLen.FieldName = "InLen";
		this.colInputLen.Name = "colInputLen";
		this.colInputLen.OptionsColumn.AllowFocus = false;
		this.colInputLen.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
		this.colInputLen.OptionsColumn.ReadOnly = true;
		this.colInputLen.OptionsColumn.ShowInCustomizationForm = false;
		this.colInputLen.OptionsFilter.AllowFilter = false;
		resources.ApplyResources(this.gridBand11, "gridBand11");
		this.gridBand11.Columns.Add(this.colInState);
		this.gridBand11.VisibleIndex = 1;
		resources.ApplyResources(this.colInState, "colInState");
		this.colInState.ColumnEdit = this.readonlyTextEdit;
		this.colInState.FieldName = "InState";
		this.colInState.Name = "colInState";
		this.colInState.OptionsColumn.AllowFocus = false;
		this.colInState.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
		this.colInState.OptionsColumn.ReadOnly = true;
		this.colInState.OptionsColumn.ShowInCustomizationForm = false;
		this.colInState.OptionsFilter.AllowFilter = false;
		resources.ApplyResources(this.gridBand13, "gridBand13");
		this.gridBand13.Columns.Add(this.colInCycle);
		this.gridBand13.VisibleIndex = 2;
		resources.ApplyResources(this.colInCycle, "colInCycle");
		this.colInCycle.ColumnEdit = this.readonlyTextEdit;
		this.colInCycle.FieldName = "InCycle";
		this.colInCycle.Name = "colInCycle";
		this.colInCycle.OptionsColumn.AllowFocus = false;
		this.colInCycle.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
		this.colInCycle.OptionsColumn.ReadOnly = true;
		this.colInCycle.OptionsColumn.ShowInCustomizationForm = false;
		this.colInCycle.OptionsFilter.AllowFilter = false;
		this.centeredTextEdit.Appearance.Options.UseTextOptions = true;
		this.centeredTextEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		resources.ApplyResources(this.centeredTextEdit, "centeredTextEdit");
		this.centeredTextEdit.Name = "centeredTextEdit";
		this.centeredTextEdit.ReadOnly = true;
		this.toolTipController.InitialDelay = 1;
		this.toolTipController.ReshowDelay = 1;
		this.toolTipController.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
		this.toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(grid_ToolTipControllerGetActiveObjectInfo);
		resources.ApplyResources(this.label6, "label6");
		this.label6.Name = "label6";
		resources.ApplyResources(this.tbDevName, "tbDevName");
		this.tbDevName.Name = "tbDevName";
		this.tbDevName.ReadOnly = true;
		resources.ApplyResources(this.btSetName, "btSetName");
		this.btSetName.Name = "btSetName";
		this.btSetName.UseVisualStyleBackColor = true;
		this.btSetName.Click += new System.EventHandler(button_Click);
		resources.ApplyResources(this.btReset, "btReset");
		this.btReset.Name = "btReset";
		this.btReset.UseVisualStyleBackColor = true;
		this.btReset.Click += new System.EventHandler(button_Click);
		resources.ApplyResources(this.btReboot, "btReboot");
		this.btReboot.Name = "btReboot";
		this.btReboot.UseVisualStyleBackColor = true;
		this.btReboot.Click += new System.EventHandler(button_Click);
		resources.ApplyResources(this.gridBand8, "gridBand8");
		this.gridBand8.VisibleIndex = -1;
		resources.ApplyResources(this.gridBand10, "gridBand10");
		this.gridBand10.VisibleIndex = -1;
		resources.ApplyResources(this.lbIp1, "lbIp1");
		this.lbIp1.Name = "lbIp1";
		resources.ApplyResources(this.tbIpAddress, "tbIpAddress");
		this.tbIpAddress.Name = "tbIpAddress";
		this.tbIpAddress.ReadOnly = true;
		resources.ApplyResources(this.lbSubnet, "lbSubnet");
		this.lbSubnet.Name = "lbSubnet";
		resources.ApplyResources(this.tbSubnet, "tbSubnet");
		this.tbSubnet.Name = "tbSubnet";
		this.tbSubnet.ReadOnly = true;
		resources.ApplyResources(this.lbIp3, "lbIp3");
		this.lbIp3.Name = "lbIp3";
		resources.ApplyResources(this.tbGateway, "tbGateway");
		this.tbGateway.Name = "tbGateway";
		this.tbGateway.ReadOnly = true;
		resources.ApplyResources(this.btChangeMode, "btChangeMode");
		this.btChangeMode.Name = "btChangeMode";
		this.btChangeMode.UseVisualStyleBackColor = true;
		this.btChangeMode.Click += new System.EventHandler(button_Click);
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		resources.ApplyResources(this.tbMode, "tbMode");
		this.tbMode.Name = "tbMode";
		this.tbMode.ReadOnly = true;
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.btChangeMode);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.tbMode);
		this.Controls.Add(this.lbIp3);
		this.Controls.Add(this.tbGateway);
		this.Controls.Add(this.lbSubnet);
		this.Controls.Add(this.tbSubnet);
		this.Controls.Add(this.lbIp1);
		this.Controls.Add(this.tbIpAddress);
		this.Controls.Add(this.btReboot);
		this.Controls.Add(this.btReset);
		this.Controls.Add(this.btSetName);
		this.Controls.Add(this.label6);
		this.Controls.Add(this.tbDevName);
		this.Controls.Add(this.grid);
		this.Controls.Add(this.tbStatus);
		this.Controls.Add(this.label5);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.tbMac);
		base.Name = "PNBusControl";
		((System.ComponentModel.ISupportInitialize)this.grid).EndInit();
		((System.ComponentModel.ISupportInitialize)this.bandedGridView1).EndInit();
		((System.ComponentModel.ISupportInitialize)this.readonlyTextEdit).EndInit();
		((System.ComponentModel.ISupportInitialize)this.repositoryItemMemoEdit1).EndInit();
		((System.ComponentModel.ISupportInitialize)this.centeredTextEdit).EndInit();
		base.ResumeLayout(false);
		base.PerformLayout();
	}

	/// <summary>
	/// Band captions store a literal backslash-r-backslash-n, which is replaced by a real line
	/// break so the headers can span two lines. The empty row array gives the grid a source and
	/// lets UpdateSlots compare lengths from its first call.
	/// </summary>
	public PNBusControl()
	{
		this.InitializeComponent();
		foreach (GridBand band in this.bandedGridView1.Bands)
		{
			band.Caption = band.Caption.Replace("\\r\\n", "\r\n");
		}
		_slots = new PNSlotInfo[0];
		this.grid.DataSource = _slots;
	}
}
