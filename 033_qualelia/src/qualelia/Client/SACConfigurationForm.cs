/*
 * A dialog that fetches the compressed SAC configuration through the client-info object and lets
 * the user edit three things: reserved client and QPanel licenses, allowed IP address ranges, and
 * the encryption of the main and data connections. Editing is possible only if the constructor
 * obtains an edit session; otherwise the controls are greyed out. Both grids bind to view-model
 * wrappers around the very objects held in the config's lists, so grid edits change the config
 * directly, and each wrapper's ErrorMessage drives the OK/Apply state, row icons and tooltips. OK
 * and Apply both go through EnableWithApply, which copies the check boxes and combos into the
 * config, checks limits, sends the compressed config and reconnects when the live encryption no
 * longer matches. Cancel and closing compare the current compressed bytes with the last sent or
 * loaded snapshot to detect unsaved changes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Text;
using System.Windows.Forms;



using System.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Server;
using qualelia.Utility;

namespace qualelia.Client
{
	public class SACConfigurationForm : Form
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Every server call in this form goes through this object: reading and writing the config,
		/// edit sessions, license info and reconnecting.
		/// </summary>
		QualeliaClientInfo qualeliaClientInfo;
		/// <summary>
		/// Working copy of the configuration; the grid view-models wrap items of its lists, so
		/// edits land here without an explicit copy-back.
		/// </summary>
		SACConfig config;

		/// <summary>
		/// True only while an edit session is held; OnCellValueChanged and the Cancel path check it
		/// before touching buttons or stopping the session.
		/// </summary>
		bool modify;
		/// <summary>
		/// Baseline for HasChanged, replaced on each successful compress in EnableWithApply; if it
		/// stays null, HasChanged reports no change.
		/// </summary>
		CompressedXml originalData = null;

		List<ConnectionEncryptionItem> connEnc;

		/// <summary>
		/// A value of -1 means the limit is unknown, and EnableWithApply then skips that limit
		/// check.
		/// </summary>
		int reservedLicsMax = -1; // max number of reserved client licenses
		int reservedQPanelLicsMax = -1; // max number of reserved QPanel licenses

		/// <summary>
		/// Row handle of the last indicator the mouse hovered; it is shared by both grids, so the
		/// tooltip is rebuilt only when the hovered row changes.
		/// </summary>
		int currentRowResLic = -1;

		private BindingList<SACReservedLicensesVM> reservedLicsVMs;
		private BindingList<SACNetworkRangeVM> allowedClientsVMs;

		/// <summary>
		/// Cached tooltip for currentRowResLic, null when that row has no error.
		/// </summary>
		ToolTipControlInfo info2;

		DiagnosticsControl diag;
		/// <summary>
		/// Set once OK or Cancel has finished, so OnClosing does not run the cancel path again.
		/// </summary>
		bool cancelled;

		private System.Windows.Forms.Button btOk;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.GroupBox gbReserved;
		private System.Windows.Forms.CheckBox ckReservedLicenses;
		private System.Windows.Forms.GroupBox gbRanges;
		private System.Windows.Forms.CheckBox ckAllowClients;
		private DevExpress.XtraGrid.GridControl gridLic;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewLic;
		private DevExpress.XtraGrid.Columns.GridColumn colClientName;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repClientNameEditor;
		private DevExpress.XtraGrid.Columns.GridColumn colClientLicense;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private DevExpress.XtraGrid.Columns.GridColumn colQPanelLicense;
		private System.Windows.Forms.Button btDeleteLic;
		private System.Windows.Forms.Button btAddLic;
		private System.Windows.Forms.Button btDeleteRange;
		private System.Windows.Forms.Button btAddRange;
		private DevExpress.XtraGrid.GridControl gridRanges;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewRanges;
		private DevExpress.XtraGrid.Columns.GridColumn colRangeName;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraGrid.Columns.GridColumn colFromAddress;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repIpEdit;
		private DevExpress.XtraGrid.Columns.GridColumn colToAddress;
		protected DevExpress.Utils.ToolTipController toolTipController;
		private System.Windows.Forms.TextBox tbQPanelLic;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbPdaClientLic;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox gbClientConnections;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.Panel pnlDiagGrid;
		private System.Windows.Forms.Button btApply;
		private System.Windows.Forms.Splitter splitterResLic;
		private System.Windows.Forms.Splitter splitterRanges;
		private System.Windows.Forms.ComboBox cbSecData;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cbSecMain;
		private System.Windows.Forms.Label label3;

		/// <summary>
		/// The mod argument asks for edit mode, but modify becomes true only if the server grants
		/// an edit session.
		/// </summary>
		public SACConfigurationForm(QualeliaClientInfo cli, bool mod, bool useQPanel, IWin32Window owner)
		{
			InitializeComponent();

			qualeliaClientInfo = cli;
			modify = false;
			// Static and read by every reserved-license view-model's Validate, so it must be set
			// before the view-models are built below.
			SACReservedLicensesVM.LocalClientUsingQPanel = useQPanel;

			// Any failure while fetching or uncompressing is swallowed; config then stays a fresh
			// SACConfig and modify stays false, so the form opens read-only.
			try
			{
				config = new SACConfig();
				originalData = cli.GetSACConfig();
				config.Uncompress(originalData);

				// An incompatible config version forces read-only mode even when editing was
				// requested.
				if (!config.IsVersionCompatible)
				{
					string version = cli.GetVersionInfo()?.MainVersion ?? "";
					MessageBox.Show(owner, Localizer.Format("ErrorConfigIncompatible", version), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					mod = false;
				}

				if (mod)
				{
					string text;
					try
					{
						// A message from StartEditingSAC is shown whether or not editing was
						// granted; an exception's message is shown the same way.
						if (cli.StartEditingSAC(out text))
							modify = true;
					}
					catch (Exception ex)
					{
						text = ex.Message;
					}

					if (!string.IsNullOrEmpty(text))
						MessageBox.Show(owner, text, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

			}
			catch (Exception) { }




			// Greying out happens before the grids are filled, so read-only mode is already in
			// place when data appears.
			if (!modify)
				GreyOutControls();

			InitDiagnostics();
			DisplayClients();
			InitClientNameEditor();

			ckReservedLicenses.Checked = config.EnableReservedLicenses;
			reservedLicsVMs = new BindingList<SACReservedLicensesVM>();
			foreach (SACReservedLicense license in config.ReservedLicenses)
			{
				reservedLicsVMs.Add(new SACReservedLicensesVM(license));
			}
			gridLic.DataSource = reservedLicsVMs;

			ckAllowClients.Checked = config.EnableAllowedClients;
			allowedClientsVMs = new BindingList<SACNetworkRangeVM>();
			foreach (SACNetworkRange range in config.AllowedClients)
			{
				allowedClientsVMs.Add(new SACNetworkRangeVM(range));
			}
			gridRanges.DataSource = allowedClientsVMs;

			// Order matters: the main combo gets only the first two items (None, TlsCompressed),
			// while the data combo gets all three.
			this.connEnc = new List<ConnectionEncryptionItem>()
			{
				  new ConnectionEncryptionItem(Properties.Resources.ConnEncNoneWarning,ConnectionEncryption.None)
				, new ConnectionEncryptionItem(Properties.Resources.ConnEncTlsWarning,ConnectionEncryption.TlsCompressed)
				, new ConnectionEncryptionItem(Properties.Resources.ConnEncGntWarning,ConnectionEncryption.Compressed)
			};

			cbSecMain.Items.Add(connEnc[0]);
			cbSecMain.Items.Add(connEnc[1]);
			// If the config value matches no listed item, FirstOrDefault yields null and nothing
			// is selected; UpdateCOnfig then leaves the config value unchanged.
			cbSecMain.SelectedItem = cbSecMain.Items.Cast<ConnectionEncryptionItem>().FirstOrDefault( _ => Cmp(_));


			this.cbSecData.Items.AddRange(connEnc.ToArray());
			this.cbSecData.SelectedItem =  this.cbSecData.Items.Cast<ConnectionEncryptionItem>().FirstOrDefault(_ => Cmp2(_));
		}

		/// <summary>
		/// Puts the dialog into read-only mode. It is used when no edit session was obtained or
		/// when one is lost in Reconnect; nothing in this form re-enables these controls except
		/// OK/Apply, through OnCellValueChanged.
		/// </summary>
		private void GreyOutControls()
		{
			ckReservedLicenses.Enabled = false;
			btDeleteLic.Enabled = false;
			btAddLic.Enabled = false;
			gridViewLic.OptionsBehavior.Editable = false;

			ckAllowClients.Enabled = false;
			btAddRange.Enabled = false;
			btDeleteRange.Enabled = false;
			gridViewRanges.OptionsBehavior.Editable = false;

			cbSecMain.Enabled = false;
			cbSecData.Enabled = false;

			btOk.Enabled = false;
			btApply.Enabled = false;
		}

		/// <summary>
		/// Holding Shift while the dialog opens skips restoring the saved window state and group
		/// heights; stored heights fall back to the designer sizes.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if ((ModifierKeys & Keys.Shift) != Keys.Shift)
			{
				FormStateSerializer.LoadSettings(this, "SACConfig");

				this.gbReserved.Height = Profiler.ReadProfileInt("SACConfig", "ReservedLicensesHeight", this.gbReserved.Height);
				this.gbRanges.Height = Profiler.ReadProfileInt("SACConfig", "AllowedClientsHeight", this.gbRanges.Height);
			}
		}



		#region Client combo

		void InitClientNameEditor()
		{
			List<string> memorylist = new List<string>();

			try
			{
				ClientInfo[] cliInfos = qualeliaClientInfo.GetClientInfos();

				if (cliInfos != null)
				{
					foreach (ClientInfo cliInfo in cliInfos)
					{
						if (cliInfo.LiteMode)
							continue;

						string str = cliInfo.ClientName.Split('\\')[0];
						if (!memorylist.Contains(str))
							memorylist.Add(str);
					}
				}

				// Add entries that could have been deleted in the meantime
				foreach (SACReservedLicense license in config.ReservedLicenses)
				{
					if (!memorylist.Contains(license.Name))
						memorylist.Add(license.Name);
				}
			}
			catch (Exception) { }

			memorylist.Sort();

			repClientNameEditor.Items.Clear();
			repClientNameEditor.Items.AddRange(memorylist);
		}


		/// <summary>
		/// Commits the check box at once so CellValueChanged fires and the buttons are re-evaluated
		/// without leaving the cell; it also drops the cached tooltip.
		/// </summary>
		protected void OnCheckEditEditValueChange(object sender, EventArgs args)
		{
			if (sender is DevExpress.XtraEditors.CheckEdit control)
			{
				control.IsModified = true;

				gridViewLic.CloseEditor();

				info2 = null;
			}
		}
	 
	 
		#endregion

		/// <summary>
		/// Closes any open editor first so pending edits reach the view-model before the new row is
		/// added.
		/// </summary>
		private void databtnAddLic_Click(object sender, EventArgs e)
		{
			gridViewLic.CloseEditor();

			SACReservedLicense license = new SACReservedLicense();

			// Picks the first suggestion not yet reserved: with suggestions A, B, C and A
			// reserved, the new row gets B. If every name is taken, the name stays whatever a new
			// SACReservedLicense holds.
			foreach (string name in repClientNameEditor.Items.Cast<string>())
				if (config.ReservedLicenses.FirstOrDefault( _ => _.Name == name) == null)
					{
						license.Name = name;
						break;
					}

			config.ReservedLicenses.Add(license);
			SACReservedLicensesVM vm = new SACReservedLicensesVM(license);
			reservedLicsVMs.Add(vm);

			// The new view-model is last in the binding list, so its list index maps to the row
			// handle to focus.
			int rowHandle = gridViewLic.GetRowHandle(reservedLicsVMs.Count - 1);
			gridViewLic.SelectRow(rowHandle);
			gridViewLic.FocusedRowHandle = rowHandle;

			if (!string.IsNullOrEmpty(vm.ErrorMessage))
			{
				btOk.Enabled = false;
				btApply.Enabled = false;
			}

			// Adding a row also turns the feature on.
			ckReservedLicenses.Checked = true;
		}

		/// <summary>
		/// Removes the entry from both the config and the binding list, then re-runs the button
		/// check; OnCellValueChanged uses only its sender, so null arguments are fine.
		/// </summary>
		private void databtnDeleteLic_Click(object sender, EventArgs e)
		{
			SACReservedLicensesVM vm = gridViewLic.GetRow(gridViewLic.FocusedRowHandle) as SACReservedLicensesVM;
			if (vm == null)
				return;

			config.ReservedLicenses.Remove(vm.License);
			reservedLicsVMs.Remove(vm);
			OnCellValueChanged(gridViewLic, null);
		}

		/// <summary>
		/// Reads the two reservation limits from the license options at fixed indices. They stay -1
		/// when the info is null or the call throws.
		/// </summary>
		private void DisplayClients()
		{
			reservedLicsMax = -1;
			reservedQPanelLicsMax = -1;

			try
			{
				LicenseInfo info = qualeliaClientInfo.GetLicenseInfo();

				if (info != null)
				{
					reservedLicsMax = info.Options[50 + 95];
					tbPdaClientLic.Text = reservedLicsMax.ToString();

					reservedQPanelLicsMax = info.Options[50 + 98];
					tbQPanelLic.Text = reservedQPanelLicsMax.ToString();
				}
			}
			catch (Exception) { }
		}

		private void databtnAddRange_Click(object sender, EventArgs e)
		{
			gridViewRanges.CloseEditor();

			SACNetworkRange range = new SACNetworkRange();
			// The default name is numbered by count+1, so with two ranges the new one gets 3 in
			// the "IPAddressRangeName" format.
			range.Name = Localizer.Format("IPAddressRangeName", config.AllowedClients.Count + 1);
			config.AllowedClients.Add(range);
			SACNetworkRangeVM vm = new SACNetworkRangeVM(range);
			allowedClientsVMs.Add(vm);

			int rowHandle = gridViewRanges.GetRowHandle(allowedClientsVMs.Count - 1);
			gridViewRanges.SelectRow(rowHandle);
			gridViewRanges.FocusedRowHandle = rowHandle;

			if (!string.IsNullOrEmpty(vm.ErrorMessage))
			{
				btOk.Enabled = false;
				btApply.Enabled = false;
			}

			ckAllowClients.Checked = true;
		}

		private void databtnDeleteRange_Click(object sender, EventArgs e)
		{
			SACNetworkRangeVM vm = gridViewRanges.GetRow(gridViewRanges.FocusedRowHandle) as SACNetworkRangeVM;
			if (vm == null)
				return;

			config.AllowedClients.Remove(vm.Range);
			allowedClientsVMs.Remove(vm);
			OnCellValueChanged(gridViewRanges, null);
		}



		/// <summary>
		/// Shows a row's validation error only over its row indicator, which is inside a row but
		/// outside every cell. The tooltip key joins view name, hit test and row handle, so the
		/// controller treats each row as a separate object.
		/// </summary>
		private void OnCustomizeToolTip(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			GridControl grid = e.SelectedControl as GridControl;
			if (grid == null) return;

			GridView view = grid.GetViewAt(e.ControlMousePosition) as GridView;
			if (view == null) return;

			GridHitInfo info = view.CalcHitInfo(e.ControlMousePosition);
			if (info.InRow && !info.InRowCell)
			{
				int rowhandle = info.RowHandle;
				if (currentRowResLic != rowhandle)
				{
					currentRowResLic = rowhandle;
					ISACLicense license = view.GetRow(currentRowResLic) as ISACLicense;
					if (license != null && !string.IsNullOrEmpty(license.ErrorMessage))
						info2 = new ToolTipControlInfo(view.Name + info.HitTest.ToString() + info.RowHandle.ToString(), license.ErrorMessage);
					else
						info2 = null;
				}
				if (info2 != null)
					e.Info = info2;
			}
		}

		/// <summary>
		/// Draws the default indicator and then centers an icon on it; an error icon wins over the
		/// local-client info icon. For example, width 30 with a 16-pixel icon gives an x offset of
		/// 7.
		/// </summary>
		private void OnCustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
			if (view == null) return;
			ISACLicense license = view.GetRow(e.RowHandle) as ISACLicense;
			if (license == null)
				return;

			if (!string.IsNullOrEmpty(license.ErrorMessage))
			{
				e.Painter.DrawObject(e.Info);
				Image icon = Properties.Resources.OnlineQuestionHS;
				e.Graphics.DrawImageUnscaled(icon, e.Bounds.X + (e.Bounds.Width - icon.Width) / 2, e.Bounds.Y + (e.Bounds.Height - icon.Height) / 2);
				e.Handled = true;
			}
			else if (license is SACReservedLicensesVM rVM && rVM.IsLocalClient)
			{
				e.Painter.DrawObject(e.Info);
				Image icon = Properties.Resources.Info;
				e.Graphics.DrawImageUnscaled(icon, e.Bounds.X + (e.Bounds.Width - icon.Width) / 2, e.Bounds.Y + (e.Bounds.Height - icon.Height) / 2);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Shared by both grids: it scans every row of the sending grid only, and any row error
		/// disables OK and Apply. It does nothing while not editing.
		/// </summary>
		private void OnCellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			if (!modify) return;

			DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
			if (view == null) return;

			var list = (view.GridControl.DataSource as IList);
			if (list == null) return;
			foreach (ISACLicense license in list)
				if (!string.IsNullOrEmpty(license.ErrorMessage))
				{
					btOk.Enabled = false;
					btApply.Enabled = false;
					return;
				}

			btOk.Enabled = true;
			btApply.Enabled = true;
		}

		/// <summary>
		/// Docks the diagnostics control into its panel, fills it once and starts the one-second
		/// refresh timer.
		/// </summary>
		private void InitDiagnostics()
		{
			diag = new DiagnosticsControl();
			diag.Dock = DockStyle.Fill;
			pnlDiagGrid.Controls.Add(diag);

			diag.Initializer(qualeliaClientInfo);

			timer.Enabled = true;
		}

		/// <summary>
		/// The timer is off during the refresh, so the next tick comes one full interval after this
		/// refresh ends.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			timer.Enabled = false;
			diag.Initializer(qualeliaClientInfo);
			timer.Enabled = true;
		}

		/// <summary>
		/// A close not started by OK or Cancel, such as the window's close box, runs the cancel
		/// path, which may prompt about unsaved changes. Layout is saved only if the close is not
		/// cancelled.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			if (!cancelled)
				OnbtCancel_Click(null, EventArgs.Empty);
			if (!e.Cancel)
			{
				FormStateSerializer.SaveSettings(this, "SACConfig");

				Profiler.WriteProfileInt("SACConfig", "ReservedLicensesHeight", this.gbReserved.Height);
				Profiler.WriteProfileInt("SACConfig", "AllowedClientsHeight", this.gbRanges.Height);
			}
		}
		/// <summary>
		/// Copies the check boxes and combo selections into the config; a combo with no selection
		/// leaves its config value as is.
		/// </summary>
		void UpdateCOnfig()
		{
			config.EnableReservedLicenses = ckReservedLicenses.Checked;
			config.EnableAllowedClients = ckAllowClients.Checked;

			if ( cbSecMain.SelectedItem is ConnectionEncryptionItem value )
				config.MainConnection = value.Value; 

			if  ( cbSecData.SelectedItem is ConnectionEncryptionItem value2)
				config.DataConnection = value2.Value;
		}

		/// <summary>
		/// Returns true only once the config has been sent. The steps run in order: sync the
		/// controls, check the encryption combination, check limits (the user may accept going
		/// over; the default button is No), compress and send, then reconnect if needed. Any
		/// exception is shown, and the result is false.
		/// </summary>
		bool EnableWithApply()
		{
			try
			{
				UpdateCOnfig();

				// TLS on the data connection is rejected while the main connection has the
				// Compressed flag set.
				if (config.DataConnection == ConnectionEncryption.TlsCompressed && config.MainConnection.HasFlag(ConnectionEncryption.Compressed))
				{
					MessageBox.Show(this, ClientResources.MsgTlsRecommended, gbClientConnections.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

				if (config.EnableReservedLicenses)
				{
					// check for max number of reserved licenses
					if (reservedLicsMax > -1)
					{
						int num = config.GetReservedLicenses(ReservedLicenseType.Client).Count;
						if (num > reservedLicsMax)
						{
							if (MessageBox.Show(this, Localizer.Format("SACConfigTooManyReservedClients", num, reservedLicsMax), gbReserved.Text,
								MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
							{
								return false;
							}
						}
					}

					// check for max number of reserved licenses
					if (reservedQPanelLicsMax > -1)
					{
						int num = config.GetReservedLicenses(ReservedLicenseType.QPanel).Count;
						if (num > reservedQPanelLicsMax)
						{
							if (MessageBox.Show(this, Localizer.Format("SACConfigTooManyReservedQPanels", num, reservedQPanelLicsMax), gbReserved.Text,
								MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
							{
								return false;
							}
						}
					}
				}

				using (new WaitCursor())
				{
					// The sent snapshot becomes the new baseline, so HasChanged afterwards
					// compares against what the server received.
					originalData = config.Compress();
					qualeliaClientInfo.SetSACConfig(originalData);

					// in case the user has changed the encryption settings,
					// we need to disconnect and reconnect 
					if (IsConnectionSecuredError())
						Reconnect();


					return true;
				}
			}
			catch (Exception x)
			{
				MessageBox.Show(this, Localizer.Format("SACSetConfigFailed", x.Message), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
		}


		/// <summary>
		/// True when the wanted encryption differs from the live connections. That is the case if
		/// main wants TLS but is unencrypted, if data wants TLS but the socket pool is unencrypted,
		/// or if data does not want TLS but the pool is encrypted. It is always false when the
		/// server lacks the feature.
		/// </summary>
		bool IsConnectionSecuredError()
		{
			if (!qualeliaClientInfo.SupportsFeature(Features.SecureMainConnection))
				return false;
			if (config.MainConnection != ConnectionEncryption.None && config.MainConnection.HasFlag( ConnectionEncryption.TlsCompressed) && !qualeliaClientInfo.MainConnectionEncrypted)
				return true;
			else if (config.DataConnection.HasFlag(ConnectionEncryption.TlsCompressed))
			{
				if (!qualeliaClientInfo.SocketPoolEncrypted)
					return true;
			}
			else if (qualeliaClientInfo.SocketPoolEncrypted)
				return true;
			return false;
		}

		/// <summary>
		/// Ends the edit session, reconnects and asks for a new session. modify is cleared first,
		/// so a failed connect (early return), a refused session or any exception all end in
		/// read-only mode through the finally block.
		/// </summary>
		void Reconnect()
		{
			try
			{
				bool tmp = modify;
				modify = false;
				// gracefully stop editing before we reconnect
				if (tmp)
					qualeliaClientInfo.StopEditingSAC();
				// Prepare for COnnection change
				qualeliaClientInfo.Disconnect();
				// Establish Connection 
				if (!qualeliaClientInfo.ConnectToLocalFMO(this, false, ConnectMode.NEWCONNECT))
					return;
				// Resume in Edit Mode 
				if(tmp)
				{
					string text;
				modify= qualeliaClientInfo.StartEditingSAC(out text);
				if(!modify)
					throw new Exception(text);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// Grey out controls if we have left edit mode
				if(!modify)
					GreyOutControls();
			}
		}
		/// <summary>
		/// On success the edit session is ended (errors ignored) and cancelled is set, so OnClosing
		/// does not prompt. On failure the dialog stays open, and diagnostics and the timer resume.
		/// </summary>
		protected void OnbtOk_Click(object sender, EventArgs e)
		{
			timer.Enabled = false;
			if (EnableWithApply())
			{
				try
				{
					qualeliaClientInfo.StopEditingSAC();
				}
				catch(Exception) { }
				this.cancelled = true;
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				this.DialogResult = DialogResult.None;
				diag.Initializer(qualeliaClientInfo);
				timer.Enabled = true;
			}
		}

		/// <summary>
		/// Diagnostics are refreshed whatever the apply result, since a reconnect may have changed
		/// the connection state.
		/// </summary>
		protected void OnbtApply_Click(object sender, EventArgs e)
		{
			timer.Enabled = false;
			EnableWithApply();
			diag.Initializer(qualeliaClientInfo);
			timer.Enabled = true;
		}

		/// <summary>
		/// The Cancel button carries DialogResult.Cancel from the designer, so setting None here is
		/// what keeps the dialog open. Yes goes through OK, Cancel keeps editing, and No falls
		/// through to end the session and discard changes.
		/// </summary>
		protected void OnbtCancel_Click(object sender, EventArgs e)
		{
			this.timer.Enabled = false;
			if (modify)
			{
				if (HasChanged())
				{
					string message = Localizer.GetString("ConfigurationModifiedApply");
					DialogResult result = MessageBox.Show(this, message, Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
					if (result == DialogResult.Yes)
					{
						OnbtOk_Click(sender, e);
						return;
					}
					else if (result == DialogResult.Cancel)
					{
						this.DialogResult = DialogResult.None;
						timer.Enabled = true;
						return;
					}
				}
				try
				{
					qualeliaClientInfo.StopEditingSAC();
				}
				catch (Exception) { }
			}

			this.DialogResult = DialogResult.Cancel;
			this.cancelled = true;
		}

		/// <summary>
		/// Calls UpdateCOnfig first so check box and combo changes count, then compares
		/// uncompressed size, byte length and finally each byte of the compressed data.
		/// </summary>
		private bool HasChanged()
		{
			if (originalData == null)
				return false;

			UpdateCOnfig();
			CompressedXml newData = config.Compress();

			if (newData.UncompressedSize != originalData.UncompressedSize)
				return true;
			if (newData.Bytes.Length != originalData.Bytes.Length)
				return true;
			for (int i = 0; i < newData.Bytes.Length; i++)
				if (newData.Bytes[i] != originalData.Bytes[i])
					return true;
			return false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Both grids share one tooltip controller and the same draw and cell-changed handlers,
		/// which is why those handlers work from the sender.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SACConfigurationForm));
			this.btOk = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.btApply = new System.Windows.Forms.Button();
			this.gbReserved = new System.Windows.Forms.GroupBox();
			this.btDeleteLic = new System.Windows.Forms.Button();
			this.btAddLic = new System.Windows.Forms.Button();
			this.gridLic = new DevExpress.XtraGrid.GridControl();
			this.gridViewLic = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colClientName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repClientNameEditor = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.colClientLicense = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.colQPanelLicense = new DevExpress.XtraGrid.Columns.GridColumn();
			this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.ckReservedLicenses = new System.Windows.Forms.CheckBox();
			this.tbQPanelLic = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbPdaClientLic = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.gbRanges = new System.Windows.Forms.GroupBox();
			this.btDeleteRange = new System.Windows.Forms.Button();
			this.btAddRange = new System.Windows.Forms.Button();
			this.gridRanges = new DevExpress.XtraGrid.GridControl();
			this.gridViewRanges = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colRangeName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colFromAddress = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repIpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colToAddress = new DevExpress.XtraGrid.Columns.GridColumn();
			this.ckAllowClients = new System.Windows.Forms.CheckBox();
			this.gbClientConnections = new System.Windows.Forms.GroupBox();
			this.cbSecData = new System.Windows.Forms.ComboBox();
			this.cbSecMain = new System.Windows.Forms.ComboBox();
			this.pnlDiagGrid = new System.Windows.Forms.Panel();
			this.splitterResLic = new System.Windows.Forms.Splitter();
			this.splitterRanges = new System.Windows.Forms.Splitter();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.pnlBottom.SuspendLayout();
			this.gbReserved.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridLic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewLic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repClientNameEditor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			this.gbRanges.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridRanges)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewRanges)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repIpEdit)).BeginInit();
			this.gbClientConnections.SuspendLayout();
			this.SuspendLayout();
			// 
			// btOk
			// 
			resources.ApplyResources(this.btOk, "btOk");
			this.btOk.Name = "btOk";
			this.btOk.UseVisualStyleBackColor = true;
			this.btOk.Click += new System.EventHandler(this.OnbtOk_Click);
			// 
			// btCancel
			// 
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Name = "btCancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.OnbtCancel_Click);
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.btApply);
			this.pnlBottom.Controls.Add(this.btOk);
			this.pnlBottom.Controls.Add(this.btCancel);
			resources.ApplyResources(this.pnlBottom, "pnlBottom");
			this.pnlBottom.Name = "pnlBottom";
			// 
			// btApply
			// 
			resources.ApplyResources(this.btApply, "btApply");
			this.btApply.Name = "btApply";
			this.btApply.UseVisualStyleBackColor = true;
			this.btApply.Click += new System.EventHandler(this.OnbtApply_Click);
			// 
			// gbReserved
			// 
			this.gbReserved.Controls.Add(this.btDeleteLic);
			this.gbReserved.Controls.Add(this.btAddLic);
			this.gbReserved.Controls.Add(this.gridLic);
			this.gbReserved.Controls.Add(this.ckReservedLicenses);
			resources.ApplyResources(this.gbReserved, "gbReserved");
			this.gbReserved.Name = "gbReserved";
			this.gbReserved.TabStop = false;
			// 
			// btDeleteLic
			// 
			resources.ApplyResources(this.btDeleteLic, "btDeleteLic");
			this.btDeleteLic.Name = "btDeleteLic";
			this.btDeleteLic.Click += new System.EventHandler(this.databtnDeleteLic_Click);
			// 
			// btAddLic
			// 
			resources.ApplyResources(this.btAddLic, "btAddLic");
			this.btAddLic.Name = "btAddLic";
			this.btAddLic.Click += new System.EventHandler(this.databtnAddLic_Click);
			// 
			// gridLic
			// 
			resources.ApplyResources(this.gridLic, "gridLic");
			this.gridLic.MainView = this.gridViewLic;
			this.gridLic.Name = "gridLic";
			this.gridLic.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.repClientNameEditor,
				this.repositoryItemCheckEdit1});
			this.gridLic.ToolTipController = this.toolTipController;
			this.gridLic.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
				this.gridViewLic});
			// 
			// gridViewLic
			// 
			this.gridViewLic.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.colClientName,
				this.colClientLicense,
				this.colQPanelLicense});
			this.gridViewLic.GridControl = this.gridLic;
			this.gridViewLic.Name = "gridViewLic";
			this.gridViewLic.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewLic.OptionsCustomization.AllowFilter = false;
			this.gridViewLic.OptionsCustomization.AllowGroup = false;
			this.gridViewLic.OptionsMenu.EnableColumnMenu = false;
			this.gridViewLic.OptionsMenu.EnableFooterMenu = false;
			this.gridViewLic.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridViewLic.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridViewLic.OptionsView.ShowGroupPanel = false;
			this.gridViewLic.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.OnCustomDrawRowIndicator);
			this.gridViewLic.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnCellValueChanged);
			// 
			// colClientName
			// 
			resources.ApplyResources(this.colClientName, "colClientName");
			this.colClientName.ColumnEdit = this.repClientNameEditor;
			this.colClientName.FieldName = "Name";
			this.colClientName.Name = "colClientName";
			// 
			// repClientNameEditor
			// 
			resources.ApplyResources(this.repClientNameEditor, "repClientNameEditor");
			this.repClientNameEditor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repClientNameEditor.Buttons"))))});
			this.repClientNameEditor.Name = "repClientNameEditor";
			// 
			// colClientLicense
			// 
			resources.ApplyResources(this.colClientLicense, "colClientLicense");
			this.colClientLicense.ColumnEdit = this.repositoryItemCheckEdit1;
			this.colClientLicense.FieldName = "ClientLicense";
			this.colClientLicense.Name = "colClientLicense";
			// 
			// repositoryItemCheckEdit1
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			this.repositoryItemCheckEdit1.EditValueChanged += new System.EventHandler(this.OnCheckEditEditValueChange);
			// 
			// colQPanelLicense
			// 
			resources.ApplyResources(this.colQPanelLicense, "colQPanelLicense");
			this.colQPanelLicense.ColumnEdit = this.repositoryItemCheckEdit1;
			this.colQPanelLicense.FieldName = "QPanelLicense";
			this.colQPanelLicense.Name = "colQPanelLicense";
			// 
			// toolTipController
			// 
			this.toolTipController.InitialDelay = 1;
			this.toolTipController.ReshowDelay = 1;
			this.toolTipController.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
			this.toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.OnCustomizeToolTip);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			this.toolTipController.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			this.toolTipController.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
			// 
			// ckReservedLicenses
			// 
			resources.ApplyResources(this.ckReservedLicenses, "ckReservedLicenses");
			this.ckReservedLicenses.Name = "ckReservedLicenses";
			this.ckReservedLicenses.UseVisualStyleBackColor = true;
			// 
			// tbQPanelLic
			// 
			resources.ApplyResources(this.tbQPanelLic, "tbQPanelLic");
			this.tbQPanelLic.Name = "tbQPanelLic";
			this.tbQPanelLic.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// tbPdaClientLic
			// 
			resources.ApplyResources(this.tbPdaClientLic, "tbPdaClientLic");
			this.tbPdaClientLic.Name = "tbPdaClientLic";
			this.tbPdaClientLic.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// gbRanges
			// 
			this.gbRanges.Controls.Add(this.btDeleteRange);
			this.gbRanges.Controls.Add(this.btAddRange);
			this.gbRanges.Controls.Add(this.gridRanges);
			this.gbRanges.Controls.Add(this.ckAllowClients);
			resources.ApplyResources(this.gbRanges, "gbRanges");
			this.gbRanges.Name = "gbRanges";
			this.gbRanges.TabStop = false;
			// 
			// btDeleteRange
			// 
			resources.ApplyResources(this.btDeleteRange, "btDeleteRange");
			this.btDeleteRange.Name = "btDeleteRange";
			this.btDeleteRange.Click += new System.EventHandler(this.databtnDeleteRange_Click);
			// 
			// btAddRange
			// 
			resources.ApplyResources(this.btAddRange, "btAddRange");
			this.btAddRange.Name = "btAddRange";
			this.btAddRange.Click += new System.EventHandler(this.databtnAddRange_Click);
			// 
			// gridRanges
			// 
			resources.ApplyResources(this.gridRanges, "gridRanges");
			this.gridRanges.MainView = this.gridViewRanges;
			this.gridRanges.Name = "gridRanges";
			this.gridRanges.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.repositoryItemTextEdit1,
				this.repIpEdit});
			this.gridRanges.ToolTipController = this.toolTipController;
			this.gridRanges.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
				this.gridViewRanges});
			// 
			// gridViewRanges
			// 
			this.gridViewRanges.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.colRangeName,
				this.colFromAddress,
				this.colToAddress});
			this.gridViewRanges.GridControl = this.gridRanges;
			this.gridViewRanges.Name = "gridViewRanges";
			this.gridViewRanges.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewRanges.OptionsCustomization.AllowFilter = false;
			this.gridViewRanges.OptionsCustomization.AllowGroup = false;
			this.gridViewRanges.OptionsMenu.EnableColumnMenu = false;
			this.gridViewRanges.OptionsMenu.EnableFooterMenu = false;
			this.gridViewRanges.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridViewRanges.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridViewRanges.OptionsView.ShowGroupPanel = false;
			this.gridViewRanges.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.OnCustomDrawRowIndicator);
			this.gridViewRanges.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnCellValueChanged);
			// 
			// colRangeName
			// 
			resources.ApplyResources(this.colRangeName, "colRangeName");
			this.colRangeName.ColumnEdit = this.repositoryItemTextEdit1;
			this.colRangeName.FieldName = "Name";
			this.colRangeName.Name = "colRangeName";
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// colFromAddress
			// 
			resources.ApplyResources(this.colFromAddress, "colFromAddress");
			this.colFromAddress.ColumnEdit = this.repIpEdit;
			this.colFromAddress.FieldName = "FromAddress";
			this.colFromAddress.Name = "colFromAddress";
			// 
			// repIpEdit
			// 
			resources.ApplyResources(this.repIpEdit, "repIpEdit");
			this.repIpEdit.Mask.EditMask = resources.GetString("repIpEdit.Mask.EditMask");
			this.repIpEdit.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repIpEdit.Mask.MaskType")));
			this.repIpEdit.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("repIpEdit.Mask.UseMaskAsDisplayFormat")));
			this.repIpEdit.Name = "repIpEdit";
			// 
			// colToAddress
			// 
			resources.ApplyResources(this.colToAddress, "colToAddress");
			this.colToAddress.ColumnEdit = this.repIpEdit;
			this.colToAddress.FieldName = "ToAddress";
			this.colToAddress.Name = "colToAddress";
			// 
			// ckAllowClients
			// 
			resources.ApplyResources(this.ckAllowClients, "ckAllowClients");
			this.ckAllowClients.Name = "ckAllowClients";
			this.ckAllowClients.UseVisualStyleBackColor = true;
			// 
			// gbClientConnections
			// 
			this.gbClientConnections.Controls.Add(this.cbSecData);
			this.gbClientConnections.Controls.Add(this.label4);
			this.gbClientConnections.Controls.Add(this.cbSecMain);
			this.gbClientConnections.Controls.Add(this.label3);
			this.gbClientConnections.Controls.Add(this.label1);
			this.gbClientConnections.Controls.Add(this.pnlDiagGrid);
			this.gbClientConnections.Controls.Add(this.label2);
			this.gbClientConnections.Controls.Add(this.tbQPanelLic);
			this.gbClientConnections.Controls.Add(this.tbPdaClientLic);
			resources.ApplyResources(this.gbClientConnections, "gbClientConnections");
			this.gbClientConnections.Name = "gbClientConnections";
			this.gbClientConnections.TabStop = false;
			// 
			// cbSecData
			// 
			resources.ApplyResources(this.cbSecData, "cbSecData");
			this.cbSecData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSecData.FormattingEnabled = true;
			this.cbSecData.Name = "cbSecData";
			// 
			// cbSecMain
			// 
			resources.ApplyResources(this.cbSecMain, "cbSecMain");
			this.cbSecMain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSecMain.FormattingEnabled = true;
			this.cbSecMain.Name = "cbSecMain";
			// 
			// pnlDiagGrid
			// 
			resources.ApplyResources(this.pnlDiagGrid, "pnlDiagGrid");
			this.pnlDiagGrid.Name = "pnlDiagGrid";
			// 
			// splitterResLic
			// 
			resources.ApplyResources(this.splitterResLic, "splitterResLic");
			this.splitterResLic.Name = "splitterResLic";
			this.splitterResLic.TabStop = false;
			// 
			// splitterRanges
			// 
			resources.ApplyResources(this.splitterRanges, "splitterRanges");
			this.splitterRanges.Name = "splitterRanges";
			this.splitterRanges.TabStop = false;
			// 
			// timer
			// 
			this.timer.Interval = 1000;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// SACConfigurationForm
			// 
			this.AcceptButton = this.btOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.Controls.Add(this.gbClientConnections);
			this.Controls.Add(this.splitterRanges);
			this.Controls.Add(this.gbRanges);
			this.Controls.Add(this.splitterResLic);
			this.Controls.Add(this.gbReserved);
			this.Controls.Add(this.pnlBottom);
			this.Name = "SACConfigurationForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.pnlBottom.ResumeLayout(false);
			this.gbReserved.ResumeLayout(false);
			this.gbReserved.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridLic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewLic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repClientNameEditor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			this.gbRanges.ResumeLayout(false);
			this.gbRanges.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridRanges)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewRanges)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repIpEdit)).EndInit();
			this.gbClientConnections.ResumeLayout(false);
			this.gbClientConnections.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Lets the shared grid handlers read the validation error of either row type.
		/// </summary>
		private interface ISACLicense
		{
			string ErrorMessage { get; set; }
		}
	 
		/// <summary>
		/// A live wrapper: setters write straight through to the SACReservedLicense held in config.
		/// Only the setters whose values Validate reads (Name, QPanelLicense) re-validate.
		/// </summary>
		private sealed class SACReservedLicensesVM : ISACLicense
		{
			public SACReservedLicensesVM(SACReservedLicense lic)
			{
				License = lic;
				Validate();
			}

			public SACReservedLicense License;

			public string Name
			{
				get { return License.Name; }
				set { License.Name = value; Validate(); }
			}

			public bool ClientLicense
			{
				get { return License.ClientLicense; }
				set { License.ClientLicense = value; }
			}

			public bool QPanelLicense
			{
				get { return License.QPanelLicense; }
				set { License.QPanelLicense = value; Validate();}
			}

			public string ErrorMessage { get; set; }

			/// <summary>
			/// Captured once per process; IsLocalClient compares case-insensitively anyway.
			/// </summary>
			private static string LocalMachineName = Environment.MachineName.ToUpper();

			public bool IsLocalClient
			{
				get { return string.Compare(Name, LocalMachineName, true) == 0; }
			}

			internal static bool LocalClientUsingQPanel = false;

			/// <summary>
			/// The first failing rule sets the message: first an empty name, then a QPanel
			/// reservation for this machine while the local client does not use QPanel.
			/// </summary>
			private void Validate()
			{
				if (string.IsNullOrEmpty(Name))
				{
					ErrorMessage = Localizer.GetString("SACLicenseEmptyClientName");
					return;
				}
				if (!LocalClientUsingQPanel && QPanelLicense && IsLocalClient)
				{
					ErrorMessage = Localizer.GetString("SACQPanelReservedButClientDoNotUseIt");
					return;
				}
				ErrorMessage = null;
			}
		}

		/// <summary>
		/// Wraps a SACNetworkRange held in config; the Name setter skips validation because
		/// Validate reads only the addresses.
		/// </summary>
		private sealed class SACNetworkRangeVM : ISACLicense
		{
			public SACNetworkRangeVM(SACNetworkRange range)
			{
				Range = range;
				Validate();
			}

			public SACNetworkRange Range;

			public string Name
			{
				get { return Range.Name; }
				set { Range.Name = value; }
			}

			public string FromAddress
			{
				get { return Range.FromAddress; }
				set { Range.FromAddress = value; Validate(); }
			}

			public string ToAddress
			{
				get { return Range.ToAddress; }
				set { Range.ToAddress = value; Validate(); }
			}
			public string ErrorMessage { get; set; }

			private void Validate()
			{
				ErrorMessage = null;
				byte[] fromBytes = Range.From.GetAddressBytes();
				byte[] toBytes = Range.To.GetAddressBytes();

				for (int index = 0; index < fromBytes.Length; index++)
				{
					if (fromBytes[index] < toBytes[index])
						break;
					if (fromBytes[index] > toBytes[index])
					{
						ErrorMessage = Localizer.GetString("SACRangeFromBiggerThanTo");
						return;
					}
				}
			}
		}


		#region Connection encryption

		/// <summary>
		/// Combo entry whose ToString supplies the display text.
		/// </summary>
		private class ConnectionEncryptionItem
		{
			public string Text;
			public ConnectionEncryption Value;
			public ConnectionEncryptionItem(string txt, ConnectionEncryption val)
			{
				Text = txt;
				Value = val;
			}
			public override string ToString() { return Text; }

		}

		/// <summary>
		/// Predicates that pick the combo item matching the config's main and data encryption at
		/// construction.
		/// </summary>
		bool Cmp( ConnectionEncryptionItem item)
		{
			return item.Value ==config.MainConnection;
		}
		bool Cmp2(ConnectionEncryptionItem item)
		{
			return item.Value == config.DataConnection;
		}


		#endregion


	}
}
