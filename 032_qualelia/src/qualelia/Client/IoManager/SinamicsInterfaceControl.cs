/*
 * Shows a live status table of Sinamics connections and edits three flags of the I/O
 * configuration. InitializeControl copies the flags from the root object into the check boxes, and
 * CommitChanges writes them back, so it must run first. Each OnTimer call queues one
 * connection-info request and keeps the returned counter. SetDiagnosis accepts only the reply
 * carrying that counter, updates the fixed row objects in place and repaints. Cell drawing colours
 * each row by its state, and the tooltip handler explains rows that are overloaded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client.IoManager
{
public partial class SinamicsInterfaceControl : UserControl, ICarat2TabPage, ICarat2TabPageDiag
{
	private qualelia.IoConfiguration.IoRoot ioRoot;

	/// <summary>
	/// Holds the counter returned by the last SetRequests call; SetDiagnosis drops replies that
	/// carry any other value.
	/// </summary>
	private int m_DiagCounter;

	/// <summary>
	/// Fixed set of row objects bound to the grid; they are updated in place rather than replaced,
	/// so the data source stays the same array.
	/// </summary>
	private qualelia.Client.IoManager.Sinamics.SinamicsConnectionInfo[] connections;

	/// <summary>
	/// Right-aligned format for the row numbers, created on first use.
	/// </summary>
	private StringFormat m_sfEdit_beam;

	/// <summary>
	/// Tooltip for the row last hovered, kept between calls; null when that row shows none.
	/// </summary>
	private DevExpress.Utils.ToolTipControlInfo oldType;

	private System.ComponentModel.IContainer components;

	private CheckBox ckAllowInaccessible;

	private CheckBox ckClear;

	private Button btOpenLogFile;

	private Button btResetCounters;

	private DevExpress.XtraGrid.GridControl gridControl1;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView bandedGridView1;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colName;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand2;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colError;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand5;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colDataSize;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand3;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colUpdate;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand4;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand6;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAct;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand7;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAvg;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand8;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMin;

	private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand9;

	private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMax;

	private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;

	protected DevExpress.Utils.ToolTipController toolTipController1;

	private CheckBox ckAllowInaccessibleOperands;

	/// <summary>
	/// Row handle the tooltip was last built for; -1 means none yet, so the first row hovered
	/// always builds one.
	/// </summary>
	private int oldTipHandle = -1;

	public SinamicsInterfaceControl()
	{
		InitializeComponent();
		// The table always has 240 rows: connections beyond that are not shown, and rows with no
		// connection appear grey with "?".
		connections = new qualelia.Client.IoManager.Sinamics.SinamicsConnectionInfo[240];
		for (int i = 0; i < connections.Length; i++)
		{
			connections[i] = new qualelia.Client.IoManager.Sinamics.SinamicsConnectionInfo();
		}
		gridControl1.DataSource = connections;
		foreach (DevExpress.XtraGrid.Views.BandedGrid.GridBand band in bandedGridView1.Bands)
		{
			// Captions from the resources hold a literal backslash-r-backslash-n sequence; this
			// turns it into a real line break so the headers can wrap.
			band.Caption = band.Caption.Replace("\\r\\n", "\r\n");
		}
		foreach (DevExpress.XtraGrid.Columns.GridColumn col in bandedGridView1.Columns)
		{
			col.Caption = col.Caption.Replace("\\r\\n", "\r\n");
		}
	}

	public void CommitChanges()
	{
		// Needs ioRoot set by InitializeControl; before that call ioRoot is null.
		ioRoot.ClearDevicesEnabled = ckClear.Checked;
		ioRoot.AllowInaccessibleOperands = ckAllowInaccessible.Checked;
		ioRoot.SinamicLogInaccessibleOperand = ckAllowInaccessibleOperands.Checked;
	}

	public void InitializeControl(object doc, object ioRoot)
	{
		// The root is taken from the first argument; the second argument is not read.
		this.ioRoot = doc as qualelia.IoConfiguration.IoRoot;
		ckClear.Checked = this.ioRoot.ClearDevicesEnabled;
		ckAllowInaccessible.Checked = this.ioRoot.AllowInaccessibleOperands;
		ckAllowInaccessibleOperands.Checked = this.ioRoot.SinamicLogInaccessibleOperand;
	}

	public void OnTimer(qualelia.IDiagnoseProvider diagnoseProvider)
	{
		// Without a root or a provider no request is sent, and m_DiagCounter keeps its last value.
		if (ioRoot != null && diagnoseProvider != null)
		{
			try
			{
				qualelia.DiagnoseRequest[] reqs = new qualelia.DiagnoseRequest[1]
				{
					new qualelia.DiagnoseRequest()
				};
				reqs[0].RequestType = qualelia.DiagnoseRequestType.Sinamic_ConnectionInfo;
				// Exceptions are swallowed so the timer keeps running; the counter then stays
				// unchanged, and later replies are matched against the old value.
				m_DiagCounter = diagnoseProvider.SetRequests(reqs, 250);
			}
			catch (Exception)
			{
			}
		}
	}

	public void SetDiagnosis(string message, int result, object[] data)
	{
		// Replies to earlier or other requests are ignored.
		if (m_DiagCounter != result)
		{
			return;
		}
		List<qualelia.IoConfiguration.CSinamicsXplorerDiag> diag = data[0] as List<qualelia.IoConfiguration.CSinamicsXplorerDiag>;
		if (diag == null)
		{
			return;
		}
		for (int i = 0; i < connections.Length; i++)
		{
			// Rows past the reply's length are cleared to null, so connections that disappear turn
			// grey instead of keeping old numbers.
			if (i < diag.Count)
			{
				connections[i].UpdateInfo(diag[i]);
			}
			else
			{
				connections[i].UpdateInfo(null);
			}
		}
		// The row objects were changed in place, so the view is repainted explicitly.
		bandedGridView1.Invalidate();
	}

	private void btResetCounters_Click(object sender, EventArgs e)
	{
		// If the provider returned does not implement IDiagnoseProvider2, the click does nothing;
		// errors from the command are swallowed.
		qualelia.IDiagnoseProvider2 diagnoseProvider = ServerConnection.Instance.GetDiagnoseProvider(autoStart: false) as qualelia.IDiagnoseProvider2;
		if (diagnoseProvider == null)
		{
			return;
		}
		try
		{
			diagnoseProvider.DoCommand(qualelia.DiagCommandType.SinamicsResetCounters, null);
		}
		catch (Exception)
		{
		}
	}

	private void gridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
	{
		DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
		// Negative handles are not data rows, so they keep the default drawing.
		if (e.RowHandle < 0 || view == null)
		{
			return;
		}
		// Clears the default text and image and draws the empty indicator. It then writes the
		// 0-based row handle right-aligned, 2 pixels down and 4 pixels in from the right edge.
		e.Info.DisplayText = null;
		e.Info.ImageIndex = -1;
		e.Painter.DrawObject(e.Info);
		if (m_sfEdit_beam == null)
		{
			m_sfEdit_beam = new StringFormat();
			m_sfEdit_beam.Alignment = StringAlignment.Far;
		}
		Rectangle rct = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
		e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), rct, m_sfEdit_beam);
		// Marks the indicator as drawn here so the grid does not draw it again.
		e.Handled = true;
	}

	private void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
	{
		DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
		if (view == null)
		{
			return;
		}
		qualelia.Client.IoManager.Sinamics.SinamicsConnectionInfo conn = view.GetRow(e.RowHandle) as qualelia.Client.IoManager.Sinamics.SinamicsConnectionInfo;
		if (conn == null)
		{
			return;
		}
		// Grey when no record is set, red when not connected, orange when overloaded, green
		// otherwise; e.g. a connected record with UpdateTime 10 and AvgCycle 12.5 is orange.
		e.Appearance.BackColor = (conn.Configured ? (conn.Connected ? (conn.IsOverload ? Color.Orange : Color.PaleGreen) : Color.Red) : Color.Gainsboro);
		e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		if (conn.Configured)
		{
			if (e.Column == colName)
			{
				e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
				e.DisplayText = conn.Name;
			}
			else if (e.Column == colError)
			{
				e.DisplayText = conn.NrErrors.ToString();
			}
			else if (e.Column == colDataSize)
			{
				e.DisplayText = conn.DataSize;
			}
			else if (e.Column == colUpdate)
			{
				// Times show one decimal and " ms"; e.g. 3.14 becomes "3.1 ms".
				e.DisplayText = conn.ActUpdateTime.ToString("f1") + " ms";
			}
			else if (e.Column == colAct)
			{
				e.DisplayText = conn.ActCycleTime.ToString("f1") + " ms";
			}
			else if (e.Column == colAvg)
			{
				e.DisplayText = conn.AvgCycleTime.ToString("f1") + " ms";
			}
			else if (e.Column == colMin)
			{
				e.DisplayText = conn.MinCycleTime.ToString("f1") + " ms";
			}
			else if (e.Column == colMax)
			{
				e.DisplayText = conn.MaxCycleTime.ToString("f1") + " ms";
			}
		}
		else
		{
			// Every column of a row without a record shows "?".
			e.DisplayText = "?";
		}
	}

	private void gridView1_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
	{
		if (e.SelectedControl != gridControl1)
		{
			return;
		}
		DevExpress.XtraGrid.Views.Grid.GridView view = gridControl1.GetViewAt(e.ControlMousePosition) as DevExpress.XtraGrid.Views.Grid.GridView;
		if (view == null)
		{
			return;
		}
		DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hi = view.CalcHitInfo(e.ControlMousePosition);
		if (hi.InRow)
		{
			// Tooltip info is rebuilt only when the mouse enters a different row; moving within
			// the same row reuses oldType.
			if (oldTipHandle != hi.RowHandle)
			{
				oldTipHandle = hi.RowHandle;
				qualelia.Client.IoManager.Sinamics.SinamicsConnectionInfo conn = view.GetRow(oldTipHandle) as qualelia.Client.IoManager.Sinamics.SinamicsConnectionInfo;
				if (conn != null && conn.IsOverload)
				{
					// The key joins the hit area and the row handle so that each row gets its own
					// tooltip; the text includes the configured UpdateTime.
					oldType = new DevExpress.Utils.ToolTipControlInfo(hi.HitTest.ToString() + hi.RowHandle.ToString(), global::ResourceStrings.FormatString("CodesysAnalyzerOverloadDetected", conn.UpdateTime));
				}
				else
				{
					oldType = null;
				}
			}
			// Outside rows e.Info is left unset, so no tooltip appears there.
			if (oldType != null)
			{
				e.Info = oldType;
			}
		}
	}

	private void btOpenLogFile_Click(object sender, EventArgs e)
	{
		// Opens the log file in the server's log folder.
		ServerConnection.Instance.OpenServerFile("%serverpath%log", "SINAMICSLog.txt");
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
	/// Builds the check boxes, the buttons and a read-only banded grid with sorting, filtering,
	/// grouping, column moving and column headers turned off. The four cycle-time bands sit under
	/// one parent band. Each column's FieldName matches a SinamicsConnectionInfo property, and the
	/// cell text is replaced in gridView1_CustomDrawCell.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(qualelia.Client.IoManager.SinamicsInterfaceControl));
		this.ckAllowInaccessible = new System.Windows.Forms.CheckBox();
		this.ckClear = new System.Windows.Forms.CheckBox();
		this.btOpenLogFile = new System.Windows.Forms.Button();
		this.btResetCounters = new System.Windows.Forms.Button();
		this.gridControl1 = new DevExpress.XtraGrid.GridControl();
		this.bandedGridView1 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
		this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colError = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.gridBand5 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colDataSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colUpdate = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.gridBand4 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.gridBand6 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colAct = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.gridBand7 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colAvg = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.gridBand8 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colMin = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.gridBand9 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colMax = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
		this.ckAllowInaccessibleOperands = new System.Windows.Forms.CheckBox();
		((System.ComponentModel.ISupportInitialize)this.gridControl1).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.bandedGridView1).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.repositoryItemTextEdit1).BeginInit();
		this.SuspendLayout();
		resources.ApplyResources(this.ckAllowInaccessible, "ckAllowInaccessible");
		this.ckAllowInaccessible.Name = "ckAllowInaccessible";
		resources.ApplyResources(this.ckClear, "ckClear");
		this.ckClear.Name = "ckClear";
		this.ckClear.UseVisualStyleBackColor = true;
		resources.ApplyResources(this.btOpenLogFile, "btOpenLogFile");
		this.btOpenLogFile.Name = "btOpenLogFile";
		this.btOpenLogFile.UseVisualStyleBackColor = true;
		this.btOpenLogFile.Click += new System.EventHandler(btOpenLogFile_Click);
		resources.ApplyResources(this.btResetCounters, "btResetCounters");
		this.btResetCounters.Name = "btResetCounters";
		this.btResetCounters.Click += new System.EventHandler(btResetCounters_Click);
		resources.ApplyResources(this.gridControl1, "gridControl1");
		this.gridControl1.MainView = this.bandedGridView1;
		this.gridControl1.Name = "gridControl1";
		this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[1] { this.repositoryItemTextEdit1 });
		this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[1] { this.bandedGridView1 });
		this.bandedGridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[5] { this.gridBand1, this.gridBand2, this.gridBand5, this.gridBand3, this.gridBand4 });
		this.bandedGridView1.ColumnPanelRowHeight = 40;
		this.bandedGridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[8] { this.colName, this.colError, this.colUpdate, this.colAct, this.colAvg, this.colMin, this.colMax, this.colDataSize });
		this.bandedGridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
		this.bandedGridView1.GridControl = this.gridControl1;
		this.bandedGridView1.IndicatorWidth = 28;
		this.bandedGridView1.Name = "bandedGridView1";
		this.bandedGridView1.OptionsBehavior.AutoSelectAllInEditor = false;
		this.bandedGridView1.OptionsBehavior.Editable = false;
		this.bandedGridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
		this.bandedGridView1.OptionsCustomization.AllowColumnMoving = false;
		this.bandedGridView1.OptionsCustomization.AllowFilter = false;
		this.bandedGridView1.OptionsCustomization.AllowGroup = false;
		this.bandedGridView1.OptionsCustomization.AllowSort = false;
		this.bandedGridView1.OptionsMenu.EnableColumnMenu = false;
		this.bandedGridView1.OptionsMenu.EnableFooterMenu = false;
		this.bandedGridView1.OptionsMenu.EnableGroupPanelMenu = false;
		this.bandedGridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
		this.bandedGridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
		this.bandedGridView1.OptionsSelection.EnableAppearanceHideSelection = false;
		this.bandedGridView1.OptionsView.ShowColumnHeaders = false;
		this.bandedGridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
		this.bandedGridView1.OptionsView.ShowGroupPanel = false;
		this.bandedGridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(gridView1_CustomDrawRowIndicator);
		this.bandedGridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(gridView1_CustomDrawCell);
		resources.ApplyResources(this.gridBand1, "gridBand1");
		this.gridBand1.Columns.Add(this.colName);
		this.gridBand1.OptionsBand.AllowMove = false;
		this.gridBand1.VisibleIndex = 0;
		resources.ApplyResources(this.colName, "colName");
		this.colName.FieldName = "Name";
		this.colName.Name = "colName";
		resources.ApplyResources(this.gridBand2, "gridBand2");
		this.gridBand2.Columns.Add(this.colError);
		this.gridBand2.OptionsBand.AllowMove = false;
		this.gridBand2.VisibleIndex = 1;
		this.colError.AppearanceCell.Options.UseTextOptions = true;
		this.colError.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		resources.ApplyResources(this.colError, "colError");
		this.colError.FieldName = "NrErrors";
		this.colError.Name = "colError";
		resources.ApplyResources(this.gridBand5, "gridBand5");
		this.gridBand5.Columns.Add(this.colDataSize);
		this.gridBand5.OptionsBand.AllowMove = false;
		this.gridBand5.VisibleIndex = 2;
		this.colDataSize.AppearanceCell.Options.UseTextOptions = true;
		this.colDataSize.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		resources.ApplyResources(this.colDataSize, "colDataSize");
		this.colDataSize.FieldName = "DataSize";
		this.colDataSize.Name = "colDataSize";
		resources.ApplyResources(this.gridBand3, "gridBand3");
		this.gridBand3.Columns.Add(this.colUpdate);
		this.gridBand3.OptionsBand.AllowMove = false;
		this.gridBand3.VisibleIndex = 3;
		this.colUpdate.AppearanceCell.Options.UseTextOptions = true;
		this.colUpdate.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		resources.ApplyResources(this.colUpdate, "colUpdate");
		this.colUpdate.FieldName = "ActUpdateTime";
		this.colUpdate.Name = "colUpdate";
		resources.ApplyResources(this.gridBand4, "gridBand4");
		this.gridBand4.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[4] { this.gridBand6, this.gridBand7, this.gridBand8, this.gridBand9 });
		this.gridBand4.OptionsBand.AllowMove = false;
		this.gridBand4.VisibleIndex = 4;
		resources.ApplyResources(this.gridBand6, "gridBand6");
		this.gridBand6.Columns.Add(this.colAct);
		this.gridBand6.OptionsBand.AllowMove = false;
		this.gridBand6.VisibleIndex = 0;
		this.colAct.AppearanceCell.Options.UseTextOptions = true;
		this.colAct.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		resources.ApplyResources(this.colAct, "colAct");
		this.colAct.FieldName = "ActCycleTime";
		this.colAct.Name = "colAct";
		resources.ApplyResources(this.gridBand7, "gridBand7");
		this.gridBand7.Columns.Add(this.colAvg);
		this.gridBand7.OptionsBand.AllowMove = false;
		this.gridBand7.VisibleIndex = 1;
		this.colAvg.AppearanceCell.Options.UseTextOptions = true;
		this.colAvg.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		resources.ApplyResources(this.colAvg, "colAvg");
		this.colAvg.FieldName = "AvgCycleTime";
		this.colAvg.Name = "colAvg";
		resources.ApplyResources(this.gridBand8, "gridBand8");
		this.gridBand8.Columns.Add(this.colMin);
		this.gridBand8.OptionsBand.AllowMove = false;
		this.gridBand8.VisibleIndex = 2;
		this.colMin.AppearanceCell.Options.UseTextOptions = true;
		this.colMin.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		resources.ApplyResources(this.colMin, "colMin");
		this.colMin.FieldName = "MinCycleTime";
		this.colMin.Name = "colMin";
		resources.ApplyResources(this.gridBand9, "gridBand9");
		this.gridBand9.Columns.Add(this.colMax);
		this.gridBand9.OptionsBand.AllowMove = false;
		this.gridBand9.VisibleIndex = 3;
		this.colMax.AppearanceCell.Options.UseTextOptions = true;
		this.colMax.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		resources.ApplyResources(this.colMax, "colMax");
		this.colMax.FieldName = "MaxCycleTime";
		this.colMax.Name = "colMax";
		resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
		this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
		this.toolTipController1.InitialDelay = 1;
		this.toolTipController1.ReshowDelay = 1;
		this.toolTipController1.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
		this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(gridView1_GetActiveObjectInfo);
		resources.ApplyResources(this.ckAllowInaccessibleOperands, "ckAllowInaccessibleOperands");
		this.ckAllowInaccessibleOperands.Name = "ckAllowInaccessibleOperands";
		resources.ApplyResources(this, "$this");
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.ckAllowInaccessibleOperands);
		this.Controls.Add(this.gridControl1);
		this.Controls.Add(this.btOpenLogFile);
		this.Controls.Add(this.btResetCounters);
		this.Controls.Add(this.ckAllowInaccessible);
		this.Controls.Add(this.ckClear);
		base.Name = "SinamicsInterfaceControl";
		((System.ComponentModel.ISupportInitialize)this.gridControl1).EndInit();
		((System.ComponentModel.ISupportInitialize)this.bandedGridView1).EndInit();
		((System.ComponentModel.ISupportInitialize)this.repositoryItemTextEdit1).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
}
