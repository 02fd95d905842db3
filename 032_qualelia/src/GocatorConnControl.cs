/*
 * Provides an editor for a module's list of line-profile sensors: a grid shows each sensor's name,
 * IP address, offsets, angle, bank, exposure time and alignment flag, and a toolbar adds, removes,
 * discovers, tests, acquires from and aligns them. LoadModule copies the module's sensor
 * collection into a local list bound to the grid, and ApplyToModule copies it back, so grid edits
 * stay local until they are applied. Connection tests and profile acquisitions are handed to a
 * diagnose provider together with an OperationCallback. That callback routes messages to the
 * status box or to message boxes, profiles to the embedded graph and alignment states to the grid,
 * moving onto the UI thread where needed. The busy and abortRequested flags turn the clicked
 * button into an abort button until OnOperationFinished restores the toolbar.
 */
using qualelia;
using qualelia.Client;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.IoConfiguration;
using qualelia.View;
using qualelia.View.GraphMan;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using TimeRange = qualelia.Client.Data.TimeRange;

internal class GocatorConnControl : UserControl
{
	/// <summary>
	/// Builds the layout: a split container holds the sensor group box (grid plus toolbar) on one
	/// side and a tab control with status and calibration pages on the other, with texts and
	/// placement taken from the resource manager. The bank spin editor accepts integers up to 128.
	/// The aligned column uses a three-state check editor that maps the short values 1, 0 and -1 to
	/// checked, unchecked and grayed.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(GocatorConnControl));
		DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject = new DevExpress.Utils.SerializableAppearanceObject();
		this.gbSensors = new GroupBox();
		this.gridControlSensors = new DevExpress.XtraGrid.GridControl();
		this.gridViewSensors = new DevExpress.XtraGrid.Views.Grid.GridView();
		this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
		this.colIP = new DevExpress.XtraGrid.Columns.GridColumn();
		this.repItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
		this.colXOffset = new DevExpress.XtraGrid.Columns.GridColumn();
		this.colZOffset = new DevExpress.XtraGrid.Columns.GridColumn();
		this.colAngle = new DevExpress.XtraGrid.Columns.GridColumn();
		this.colBank = new DevExpress.XtraGrid.Columns.GridColumn();
		this.repItBankSpinEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
		this.colExpTime = new DevExpress.XtraGrid.Columns.GridColumn();
		this.colAligned = new DevExpress.XtraGrid.Columns.GridColumn();
		this.repItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
		this.repItemCheckEdit_ReadOnly = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
		this.sensorListToolstrip = new ToolStrip();
		this.tsbAdd = new ToolStripButton();
		this.tsbRemove = new ToolStripButton();
		this.toolStripSeparator1 = new ToolStripSeparator();
		this.tsbDiscover = new ToolStripButton();
		this.toolStripSeparator3 = new ToolStripSeparator();
		this.tsbConnectSingle = new ToolStripButton();
		this.tsbCalibrateSingle = new ToolStripButton();
		this.tsbAcqSingle = new ToolStripButton();
		this.toolStripSeparator2 = new ToolStripSeparator();
		this.tsbConnectAll = new ToolStripButton();
		this.tsbCalibrateAll = new ToolStripButton();
		this.tsbAcqAll = new ToolStripButton();
		this.toolStripSeparator4 = new ToolStripSeparator();
		this.tsbGenSignals = new ToolStripButton();
		this.tabCtrlSensorDiag = new Crownwood.DotNetMagic.Controls.TabControl();
		this.tabStatus = new Crownwood.DotNetMagic.Controls.TabPage();
		this.pnlStatus = new Panel();
		this.tabCalibration = new Crownwood.DotNetMagic.Controls.TabPage();
		this.splitContainer = new SplitContainer();
		this.gbSensors.SuspendLayout();
		((ISupportInitialize)this.gridControlSensors).BeginInit();
		((ISupportInitialize)this.gridViewSensors).BeginInit();
		((ISupportInitialize)this.repItemButtonEdit).BeginInit();
		((ISupportInitialize)this.repItBankSpinEdit).BeginInit();
		((ISupportInitialize)this.repItemCheckEdit).BeginInit();
		((ISupportInitialize)this.repItemCheckEdit_ReadOnly).BeginInit();
		this.sensorListToolstrip.SuspendLayout();
		this.tabCtrlSensorDiag.SuspendLayout();
		this.tabStatus.SuspendLayout();
		((ISupportInitialize)this.splitContainer).BeginInit();
		this.splitContainer.Panel1.SuspendLayout();
		this.splitContainer.Panel2.SuspendLayout();
		this.splitContainer.SuspendLayout();
		base.SuspendLayout();
		this.gbSensors.Controls.Add(this.gridControlSensors);
		this.gbSensors.Controls.Add(this.sensorListToolstrip);
		componentResourceManager.ApplyResources(this.gbSensors, "gbSensors");
		this.gbSensors.Name = "gbSensors";
		this.gbSensors.TabStop = false;
		componentResourceManager.ApplyResources(this.gridControlSensors, "gridControlSensors");
		this.gridControlSensors.MainView = this.gridViewSensors;
		this.gridControlSensors.Name = "gridControlSensors";
		this.gridControlSensors.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[]
		{
			this.repItBankSpinEdit,
			this.repItemCheckEdit,
			this.repItemButtonEdit,
			this.repItemCheckEdit_ReadOnly
		});
		this.gridControlSensors.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[]
		{
			this.gridViewSensors
		});
		this.gridViewSensors.ColumnPanelRowHeight = 25;
		this.gridViewSensors.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[]
		{
			this.colName,
			this.colIP,
			this.colXOffset,
			this.colZOffset,
			this.colAngle,
			this.colBank,
			this.colExpTime,
			this.colAligned
		});
		this.gridViewSensors.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
		this.gridViewSensors.GridControl = this.gridControlSensors;
		this.gridViewSensors.IndicatorWidth = 10;
		this.gridViewSensors.Name = "gridViewSensors";
		this.gridViewSensors.OptionsBehavior.AutoSelectAllInEditor = false;
		this.gridViewSensors.OptionsBehavior.KeepGroupExpandedOnSorting = false;
		this.gridViewSensors.OptionsCustomization.AllowColumnMoving = false;
		this.gridViewSensors.OptionsCustomization.AllowFilter = false;
		this.gridViewSensors.OptionsCustomization.AllowSort = false;
		this.gridViewSensors.OptionsMenu.EnableColumnMenu = false;
		this.gridViewSensors.OptionsMenu.EnableFooterMenu = false;
		this.gridViewSensors.OptionsMenu.EnableGroupPanelMenu = false;
		this.gridViewSensors.OptionsNavigation.AutoMoveRowFocus = false;
		this.gridViewSensors.OptionsSelection.EnableAppearanceFocusedCell = false;
		this.gridViewSensors.OptionsSelection.EnableAppearanceFocusedRow = false;
		this.gridViewSensors.OptionsSelection.EnableAppearanceHideSelection = false;
		this.gridViewSensors.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
		this.gridViewSensors.OptionsView.ShowGroupPanel = false;
		this.gridViewSensors.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridViewSensors_CellValueChanged);
		componentResourceManager.ApplyResources(this.colName, "colName");
		this.colName.FieldName = "Name";
		this.colName.Name = "colName";
		componentResourceManager.ApplyResources(this.colIP, "colIP");
		this.colIP.ColumnEdit = this.repItemButtonEdit;
		this.colIP.FieldName = "IPAddress";
		this.colIP.Name = "colIP";
		this.colIP.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
		componentResourceManager.ApplyResources(this.repItemButtonEdit, "repItemButtonEdit");
		this.repItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
		{
			new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)componentResourceManager.GetObject("repItemButtonEdit.Buttons"), componentResourceManager.GetString("repItemButtonEdit.Buttons1"), (int)componentResourceManager.GetObject("repItemButtonEdit.Buttons2"), (bool)componentResourceManager.GetObject("repItemButtonEdit.Buttons3"), (bool)componentResourceManager.GetObject("repItemButtonEdit.Buttons4"), (bool)componentResourceManager.GetObject("repItemButtonEdit.Buttons5"), (DevExpress.XtraEditors.ImageLocation)componentResourceManager.GetObject("repItemButtonEdit.Buttons6"), IOManagerResources.iomaan, new DevExpress.Utils.KeyShortcut(Keys.None), serializableAppearanceObject, componentResourceManager.GetString("repItemButtonEdit.Buttons7"), componentResourceManager.GetObject("repItemButtonEdit.Buttons8"), (DevExpress.Utils.SuperToolTip)componentResourceManager.GetObject("repItemButtonEdit.Buttons9"), (bool)componentResourceManager.GetObject("repItemButtonEdit.Buttons10"))
		});
		this.repItemButtonEdit.Name = "repItemButtonEdit";
		this.repItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repItemButtonEdit_ButtonClick);
		componentResourceManager.ApplyResources(this.colXOffset, "colXOffset");
		this.colXOffset.DisplayFormat.FormatString = "{0:F3} mm";
		this.colXOffset.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
		this.colXOffset.FieldName = "XOffset";
		this.colXOffset.Name = "colXOffset";
		componentResourceManager.ApplyResources(this.colZOffset, "colZOffset");
		this.colZOffset.DisplayFormat.FormatString = "{0:F3} mm";
		this.colZOffset.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
		this.colZOffset.FieldName = "ZOffset";
		this.colZOffset.Name = "colZOffset";
		componentResourceManager.ApplyResources(this.colAngle, "colAngle");
		this.colAngle.DisplayFormat.FormatString = "{0:F3}°";
		this.colAngle.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
		this.colAngle.FieldName = "Angle";
		this.colAngle.Name = "colAngle";
		componentResourceManager.ApplyResources(this.colBank, "colBank");
		this.colBank.ColumnEdit = this.repItBankSpinEdit;
		this.colBank.FieldName = "Bank";
		this.colBank.Name = "colBank";
		componentResourceManager.ApplyResources(this.repItBankSpinEdit, "repItBankSpinEdit");
		this.repItBankSpinEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
		{
			new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)componentResourceManager.GetObject("repItBankSpinEdit.Buttons"))
		});
		this.repItBankSpinEdit.IsFloatValue = false;
		this.repItBankSpinEdit.Mask.EditMask = componentResourceManager.GetString("repItBankSpinEdit.Mask.EditMask");
		this.repItBankSpinEdit.MaxValue = new decimal(new int[]
		{
			128,
			0,
			0,
			0
		});
		this.repItBankSpinEdit.Name = "repItBankSpinEdit";
		componentResourceManager.ApplyResources(this.colExpTime, "colExpTime");
		this.colExpTime.DisplayFormat.FormatString = "{0} µs";
		this.colExpTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
		this.colExpTime.FieldName = "ExposureTime";
		this.colExpTime.Name = "colExpTime";
		componentResourceManager.ApplyResources(this.colAligned, "colAligned");
		this.colAligned.ColumnEdit = this.repItemCheckEdit;
		this.colAligned.FieldName = "AlignedRaw";
		this.colAligned.Name = "colAligned";
		this.colAligned.OptionsColumn.ReadOnly = true;
		this.repItemCheckEdit.AllowGrayed = true;
		componentResourceManager.ApplyResources(this.repItemCheckEdit, "repItemCheckEdit");
		this.repItemCheckEdit.Name = "repItemCheckEdit";
		this.repItemCheckEdit.ValueChecked = (short)1;
		this.repItemCheckEdit.ValueGrayed = (short)-1;
		this.repItemCheckEdit.ValueUnchecked = (short)0;
		componentResourceManager.ApplyResources(this.repItemCheckEdit_ReadOnly, "repItemCheckEdit_ReadOnly");
		this.repItemCheckEdit_ReadOnly.Name = "repItemCheckEdit_ReadOnly";
		this.sensorListToolstrip.Items.AddRange(new ToolStripItem[]
		{
			this.tsbAdd,
			this.tsbRemove,
			this.toolStripSeparator1,
			this.tsbDiscover,
			this.toolStripSeparator3,
			this.tsbConnectSingle,
			this.tsbCalibrateSingle,
			this.tsbAcqSingle,
			this.toolStripSeparator2,
			this.tsbConnectAll,
			this.tsbCalibrateAll,
			this.tsbAcqAll,
			this.toolStripSeparator4,
			this.tsbGenSignals
		});
		componentResourceManager.ApplyResources(this.sensorListToolstrip, "sensorListToolstrip");
		this.sensorListToolstrip.Name = "sensorListToolstrip";
		this.tsbAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tsbAdd.Image = IOManagerResources.iomn;
		componentResourceManager.ApplyResources(this.tsbAdd, "tsbAdd");
		this.tsbAdd.Name = "tsbAdd";
		this.tsbAdd.Click += new EventHandler(this.tsbAdd_Click);
		this.tsbRemove.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tsbRemove.Image = IOManagerResources.iomatd;
		componentResourceManager.ApplyResources(this.tsbRemove, "tsbRemove");
		this.tsbRemove.Name = "tsbRemove";
		this.tsbRemove.Click += new EventHandler(this.tsbRemove_Click);
		this.toolStripSeparator1.Name = "toolStripSeparator1";
		componentResourceManager.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
		this.tsbDiscover.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tsbDiscover.Image = IOManagerResources.iomaar;
		componentResourceManager.ApplyResources(this.tsbDiscover, "tsbDiscover");
		this.tsbDiscover.Name = "tsbDiscover";
		this.tsbDiscover.Click += new EventHandler(this.tsbDiscover_Click);
		this.toolStripSeparator3.Name = "toolStripSeparator3";
		componentResourceManager.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
		this.tsbConnectSingle.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tsbConnectSingle.Image = IOManagerResources.iomaao;
		componentResourceManager.ApplyResources(this.tsbConnectSingle, "tsbConnectSingle");
		this.tsbConnectSingle.Name = "tsbConnectSingle";
		this.tsbConnectSingle.Click += new EventHandler(this.tsbConnectSingle_Click);
		this.tsbCalibrateSingle.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tsbCalibrateSingle.Image = IOManagerResources.iomaak;
		componentResourceManager.ApplyResources(this.tsbCalibrateSingle, "tsbCalibrateSingle");
		this.tsbCalibrateSingle.Name = "tsbCalibrateSingle";
		this.tsbCalibrateSingle.Click += new EventHandler(this.tsbCalibrateSingle_Click);
		this.tsbAcqSingle.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tsbAcqSingle.Image = IOManagerResources.iomabg;
		componentResourceManager.ApplyResources(this.tsbAcqSingle, "tsbAcqSingle");
		this.tsbAcqSingle.Name = "tsbAcqSingle";
		this.tsbAcqSingle.Click += new EventHandler(this.tsbAcqSingle_Click);
		this.toolStripSeparator2.Name = "toolStripSeparator2";
		componentResourceManager.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
		this.tsbConnectAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tsbConnectAll.Image = IOManagerResources.iomaap;
		componentResourceManager.ApplyResources(this.tsbConnectAll, "tsbConnectAll");
		this.tsbConnectAll.Name = "tsbConnectAll";
		this.tsbConnectAll.Click += new EventHandler(this.tsbConnectAll_Click);
		this.tsbCalibrateAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tsbCalibrateAll.Image = IOManagerResources.iomaal;
		componentResourceManager.ApplyResources(this.tsbCalibrateAll, "tsbCalibrateAll");
		this.tsbCalibrateAll.Name = "tsbCalibrateAll";
		this.tsbCalibrateAll.Click += new EventHandler(this.tsbCalibrateAll_Click);
		this.tsbAcqAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tsbAcqAll.Image = IOManagerResources.iomabh;
		componentResourceManager.ApplyResources(this.tsbAcqAll, "tsbAcqAll");
		this.tsbAcqAll.Name = "tsbAcqAll";
		this.tsbAcqAll.Click += new EventHandler(this.tsbAcqAll_Click);
		this.toolStripSeparator4.Name = "toolStripSeparator4";
		componentResourceManager.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
		this.tsbGenSignals.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tsbGenSignals.Image = IOManagerResources.iomaxn;
		componentResourceManager.ApplyResources(this.tsbGenSignals, "tsbGenSignals");
		this.tsbGenSignals.Name = "tsbGenSignals";
		this.tsbGenSignals.Click += new EventHandler(this.tsbGenSignals_Click);
		this.tabCtrlSensorDiag.BoldSelectedPage = true;
		componentResourceManager.ApplyResources(this.tabCtrlSensorDiag, "tabCtrlSensorDiag");
		this.tabCtrlSensorDiag.MediaPlayerDockSides = false;
		this.tabCtrlSensorDiag.Name = "tabCtrlSensorDiag";
		this.tabCtrlSensorDiag.OfficeDockSides = false;
		this.tabCtrlSensorDiag.PositionTop = true;
		this.tabCtrlSensorDiag.SelectedIndex = 0;
		this.tabCtrlSensorDiag.ShowDropSelect = false;
		this.tabCtrlSensorDiag.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE;
		this.tabCtrlSensorDiag.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[]
		{
			this.tabStatus,
			this.tabCalibration
		});
		this.tabCtrlSensorDiag.TextInactiveColor = SystemColors.ControlText;
		this.tabCtrlSensorDiag.TextTips = true;
		this.tabStatus.Controls.Add(this.pnlStatus);
		this.tabStatus.InactiveBackColor = Color.Empty;
		this.tabStatus.InactiveTextBackColor = Color.Empty;
		this.tabStatus.InactiveTextColor = Color.Empty;
		componentResourceManager.ApplyResources(this.tabStatus, "tabStatus");
		this.tabStatus.Name = "tabStatus";
		this.tabStatus.SelectBackColor = Color.Empty;
		this.tabStatus.SelectTextBackColor = Color.Empty;
		this.tabStatus.SelectTextColor = Color.Empty;
		componentResourceManager.ApplyResources(this.pnlStatus, "pnlStatus");
		this.pnlStatus.Name = "pnlStatus";
		this.tabCalibration.InactiveBackColor = Color.Empty;
		this.tabCalibration.InactiveTextBackColor = Color.Empty;
		this.tabCalibration.InactiveTextColor = Color.Empty;
		componentResourceManager.ApplyResources(this.tabCalibration, "tabCalibration");
		this.tabCalibration.Name = "tabCalibration";
		this.tabCalibration.SelectBackColor = Color.Empty;
		this.tabCalibration.Selected = false;
		this.tabCalibration.SelectTextBackColor = Color.Empty;
		this.tabCalibration.SelectTextColor = Color.Empty;
		componentResourceManager.ApplyResources(this.splitContainer, "splitContainer");
		this.splitContainer.Name = "splitContainer";
		this.splitContainer.Panel1.Controls.Add(this.gbSensors);
		this.splitContainer.Panel2.Controls.Add(this.tabCtrlSensorDiag);
		componentResourceManager.ApplyResources(this, "$this");
		base.AutoScaleMode = AutoScaleMode.Font;
		base.Controls.Add(this.splitContainer);
		base.Name = "GocatorConnControl";
		this.gbSensors.ResumeLayout(false);
		this.gbSensors.PerformLayout();
		((ISupportInitialize)this.gridControlSensors).EndInit();
		((ISupportInitialize)this.gridViewSensors).EndInit();
		((ISupportInitialize)this.repItemButtonEdit).EndInit();
		((ISupportInitialize)this.repItBankSpinEdit).EndInit();
		((ISupportInitialize)this.repItemCheckEdit).EndInit();
		((ISupportInitialize)this.repItemCheckEdit_ReadOnly).EndInit();
		this.sensorListToolstrip.ResumeLayout(false);
		this.sensorListToolstrip.PerformLayout();
		this.tabCtrlSensorDiag.ResumeLayout(false);
		this.tabStatus.ResumeLayout(false);
		this.splitContainer.Panel1.ResumeLayout(false);
		this.splitContainer.Panel2.ResumeLayout(false);
		((ISupportInitialize)this.splitContainer).EndInit();
		this.splitContainer.ResumeLayout(false);
		base.ResumeLayout(false);
	}

	/// <summary>
	/// InitializeComponent must run first, because the lines after it set the IP button tooltip and
	/// add the graph's control to the calibration tab, and both need the designer controls to
	/// exist.
	/// </summary>
	public GocatorConnControl(iomaic owner)
	{
		this.owner = owner;
		this.InitializeComponent();
		this.repItemButtonEdit.Buttons[0].ToolTip = IOManagerResources.iomvn;
		this.profileGraph = new GocatorConnControl.ProfileGraphManager(GraphManViewPlugin.DefaultHost);
		this.tabCalibration.Controls.Add(this.profileGraph.MainControl);
		this.sensors = new List<CGocatorSensor>();
		// The grid is bound directly to this list, so every later change to the list needs
		// RefreshDataSource before it shows.
		this.gridControlSensors.DataSource = this.sensors;
		base.Dock = DockStyle.Fill;
		this.statusBox = new iomaq();
		this.statusBox.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
		this.statusBox.Dock = this.pnlStatus.Dock;
		this.statusBox.ReadOnly = true;
		this.statusBox.BackColor = Color.White;
		this.statusBox.Location = this.pnlStatus.Location;
		this.statusBox.Size = this.pnlStatus.Size;
		this.statusBox.LinkClicked += this.statusBox_LinkClicked;
		// The designer's status panel is swapped for the iomaq box, which has already taken over
		// the panel's dock, location and size, and the panel is then disposed.
		this.tabStatus.Controls.Remove(this.pnlStatus);
		this.tabStatus.Controls.Add(this.statusBox);
		this.statusBox.BringToFront();
		this.pnlStatus.Dispose();
		// Puts the toolbar into its idle state: buttons enabled, normal images and tooltips, and
		// both flags cleared.
		this.OnOperationFinished();
	}

	public Control MainControl
	{
		get
		{
			return this;
		}
	}

	/// <summary>
	/// Adds no diagnose requests and leaves requestId unchanged; this control receives its data
	/// through OperationCallback.
	/// </summary>
	public void AddDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int requestId)
	{
	}

	public void UpdateDiagnoseResults(object[] results)
	{
	}

	/// <summary>
	/// Status text and plotted profiles are cleared only when a different module is passed, so
	/// reloading the same module keeps them. The module's Resolution is divided by 1000 to give
	/// xResolutionMm; for example, 50 becomes 0.05. The local list is then rebuilt from the
	/// module's iocd collection.
	/// </summary>
	public void LoadModule(iocalv module)
	{
		if (this.gocatorModule != module)
		{
			this.statusBox.Clear();
			this.profileGraph.ClearProfiles();
		}
		this.gocatorModule = (module as iocaaq);
		this.UpdateReadOnlyState();
		this.xResolutionMm = (double)this.gocatorModule.Resolution / 1000.0;
		this.sensors.Clear();
		foreach (CGocatorSensor item in this.gocatorModule.iocd)
		{
			this.sensors.Add(item);
		}
		this.gridControlSensors.RefreshDataSource();
	}

	/// <summary>
	/// Replaces the module's iocd contents with the local list, adding the same sensor objects. It
	/// does nothing when there is no module or the module is read-only.
	/// </summary>
	public void ApplyToModule()
	{
		if (this.gocatorModule == null || this.gocatorModule.IsReadOnly)
		{
			return;
		}
		this.gocatorModule.iocd.Clear();
		foreach (CGocatorSensor item in this.sensors)
		{
			this.gocatorModule.iocd.Add(item);
		}
	}

	/// <summary>
	/// Follows the module's SensorReadOnly flag: the align buttons are disabled and the offset,
	/// angle, bank and exposure columns become read-only, while name and IP stay editable.
	/// </summary>
	public void UpdateReadOnlyState()
	{
		if (this.gocatorModule == null)
		{
			return;
		}
		this.tsbCalibrateSingle.Enabled = !this.gocatorModule.SensorReadOnly;
		this.tsbCalibrateAll.Enabled = !this.gocatorModule.SensorReadOnly;
		this.colXOffset.OptionsColumn.ReadOnly = this.gocatorModule.SensorReadOnly;
		this.colZOffset.OptionsColumn.ReadOnly = this.gocatorModule.SensorReadOnly;
		this.colAngle.OptionsColumn.ReadOnly = this.gocatorModule.SensorReadOnly;
		this.colBank.OptionsColumn.ReadOnly = this.gocatorModule.SensorReadOnly;
		this.colExpTime.OptionsColumn.ReadOnly = this.gocatorModule.SensorReadOnly;
	}

	/// <summary>
	/// Coarser than UpdateReadOnlyState: it enables or disables the whole toolbar and grid.
	/// </summary>
	public void SetReadOnly(bool readOnly)
	{
		this.sensorListToolstrip.Enabled = !readOnly;
		this.gridControlSensors.Enabled = !readOnly;
	}

	/// <summary>
	/// Snaps an edited X offset to the nearest multiple of xResolutionMm. With 0.05 mm steps, 1.23
	/// gives round(24.6) = 25 steps and is stored as 1.25. Writing the cell raises this event
	/// again, so updatingCell makes that nested call return at once.
	/// </summary>
	private void gridViewSensors_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
	{
		if (this.updatingCell)
		{
			return;
		}
		if (sender == null)
		{
			return;
		}
		if (e.Column == this.colXOffset)
		{
			double steps = Math.Round((double)e.Value / this.xResolutionMm);
			this.updatingCell = true;
			this.gridViewSensors.SetRowCellValue(e.RowHandle, this.colXOffset, steps * this.xResolutionMm);
			this.updatingCell = false;
		}
	}

	/// <summary>
	/// The target sits after a '#' in the link text: the segment after the first '#' (up to any
	/// second '#') is started as a process. Text without '#' does nothing, and failures are
	/// ignored.
	/// </summary>
	private void statusBox_LinkClicked(object sender, LinkClickedEventArgs e)
	{
		try
		{
			string[] parts = e.LinkText.Split(new char[]
			{
				'#'
			});
			if (parts.Length > 1)
			{
				Process.Start(parts[1]);
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// The default name ends in the current list count; with three sensors already listed, the new
	/// one ends in 3.
	/// </summary>
	private void tsbAdd_Click(object sender, EventArgs e)
	{
		this.sensors.Add(new CGocatorSensor("Gocator " + this.sensors.Count));
		this.gridControlSensors.RefreshDataSource();
	}

	/// <summary>
	/// Removes only the sensor in the first selected row; nothing happens when no row is selected.
	/// </summary>
	private void tsbRemove_Click(object sender, EventArgs e)
	{
		int[] selectedRows = this.gridViewSensors.GetSelectedRows();
		CGocatorSensor sensor = null;
		if (selectedRows != null && selectedRows.Length != 0)
		{
			sensor = (this.gridViewSensors.GetRow(selectedRows[0]) as CGocatorSensor);
		}
		if (sensor == null)
		{
			return;
		}
		this.sensors.Remove(sensor);
		this.gridControlSensors.RefreshDataSource();
	}

	/// <summary>
	/// Re-enables the connect, acquire and align buttons, restores their images and localized
	/// tooltips, and clears busy and abortRequested. It can be called from the callback's Finished,
	/// so it first re-invokes itself on the UI thread. Exceptions from the cursor reset are
	/// swallowed so that the button reset still runs.
	/// </summary>
	private void OnOperationFinished()
	{
		try
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new Action(this.OnOperationFinished));
				return;
			}
			iomjp.ape.Cursor = Cursors.Default;
			this.statusBox.Cursor = Cursors.Default;
		}
		catch (Exception)
		{
		}
		this.tsbConnectSingle.Enabled = true;
		this.tsbConnectAll.Enabled = true;
		this.tsbAcqSingle.Enabled = true;
		this.tsbAcqAll.Enabled = true;
		this.tsbCalibrateSingle.Enabled = true;
		this.tsbCalibrateAll.Enabled = true;
		this.tsbConnectSingle.Image = IOManagerResources.iomaao;
		this.tsbConnectAll.Image = IOManagerResources.iomaap;
		this.tsbAcqSingle.Image = IOManagerResources.iomabg;
		this.tsbAcqAll.Image = IOManagerResources.iomabh;
		this.tsbCalibrateSingle.Image = IOManagerResources.iomaak;
		this.tsbCalibrateAll.Image = IOManagerResources.iomaal;
		this.tsbConnectSingle.ToolTipText = global::iomf.ioma("Gocator_TT_TestSingle");
		this.tsbConnectAll.ToolTipText = global::iomf.ioma("Gocator_TT_TestAll");
		this.tsbAcqSingle.ToolTipText = global::iomf.ioma("Gocator_TT_AcqSingle");
		this.tsbAcqAll.ToolTipText = global::iomf.ioma("Gocator_TT_AcqAll");
		this.tsbCalibrateSingle.ToolTipText = global::iomf.ioma("Gocator_TT_AlignSingle");
		this.tsbCalibrateAll.ToolTipText = global::iomf.ioma("Gocator_TT_AlignAll");
		this.busy = false;
		this.abortRequested = false;
	}

	/// <summary>
	/// While an operation runs, a click on any operation button only sets abortRequested, and the
	/// callback's next Report turns that into an exception. Otherwise busy is set and is cleared
	/// again if no row is selected. The clicked button switches to the abort image and tooltip, and
	/// the others stay disabled until OnOperationFinished.
	/// </summary>
	private void tsbConnectSingle_Click(object sender, EventArgs e)
	{
		if (this.busy)
		{
			this.abortRequested = true;
			return;
		}
		this.busy = true;
		int[] selectedRows = this.gridViewSensors.GetSelectedRows();
		CGocatorSensor sensor = null;
		if (selectedRows != null && selectedRows.Length != 0)
		{
			sensor = (this.gridViewSensors.GetRow(selectedRows[0]) as CGocatorSensor);
		}
		if (sensor == null)
		{
			this.busy = false;
			return;
		}
		List<CGocatorSensor> list = new List<CGocatorSensor>();
		list.Add(sensor);
		this.tsbConnectSingle.Image = IOManagerResources.iomaau;
		this.tsbConnectSingle.ToolTipText = global::iomf.ioma("StrAbort");
		this.tsbConnectAll.Enabled = false;
		this.tsbAcqSingle.Enabled = false;
		this.tsbAcqAll.Enabled = false;
		this.tsbCalibrateSingle.Enabled = false;
		this.tsbCalibrateAll.Enabled = false;
		this.TestConnection(list);
	}

	/// <summary>
	/// Follows the single-sensor pattern but tests the whole local list.
	/// </summary>
	private void tsbConnectAll_Click(object sender, EventArgs e)
	{
		if (this.busy)
		{
			this.abortRequested = true;
			return;
		}
		this.busy = true;
		this.tsbConnectSingle.Enabled = false;
		this.tsbConnectAll.Image = IOManagerResources.iomaau;
		this.tsbConnectAll.ToolTipText = global::iomf.ioma("StrAbort");
		this.tsbAcqSingle.Enabled = false;
		this.tsbAcqAll.Enabled = false;
		this.tsbCalibrateSingle.Enabled = false;
		this.tsbCalibrateAll.Enabled = false;
		this.TestConnection(this.sensors);
	}

	/// <summary>
	/// PostEditor commits any pending cell edit so the command sees current values. This callback
	/// writes into the status box. An empty list or a missing IDiagnoseProvider3 finishes at once
	/// so the toolbar is reset. A false result or an exception also calls Finished here; after a
	/// true result nothing here calls it, so the toolbar stays busy until the callback's Finished
	/// is called.
	/// </summary>
	private void TestConnection(List<CGocatorSensor> sensorList)
	{
		this.gridViewSensors.PostEditor();
		this.tabCtrlSensorDiag.SelectedTab = this.tabStatus;
		GocatorConnControl.OperationCallback callback = new GocatorConnControl.OperationCallback(this, true);
		if (sensorList == null || sensorList.Count == 0)
		{
			callback.Finished();
			return;
		}
		IDiagnoseProvider3 diagnoseProvider = iomjp.ape.iomhb(true) as IDiagnoseProvider3;
		if (diagnoseProvider == null)
		{
			callback.Finished();
			return;
		}
		iomjp.ape.Cursor = Cursors.WaitCursor;
		this.statusBox.Cursor = Cursors.WaitCursor;
		this.statusBox.Clear();
		try
		{
			CGocatorConnectionArgs connectionArgs = new CGocatorConnectionArgs(sensorList, this.gocatorModule.SensorReadOnly, callback);
			if (!(bool)diagnoseProvider.DoCommandEx(DiagCommandType.GocatorConnect, connectionArgs))
			{
				callback.Finished();
			}
		}
		catch (Exception ex)
		{
			callback.Report(qualeliaMessageType.Error, ex.Message, false);
			callback.Finished();
		}
	}

	/// <summary>
	/// Discovery returns its list directly while the wait cursor shows. A null result and an empty
	/// list show different messages. Otherwise the found sensors are merged with addMissing set, so
	/// unknown addresses are appended. The finally block restores the cursor even after an
	/// exception.
	/// </summary>
	private void tsbDiscover_Click(object sender, EventArgs e)
	{
		IDiagnoseProvider3 diagnoseProvider = iomjp.ape.iomhb(true) as IDiagnoseProvider3;
		if (diagnoseProvider == null)
		{
			return;
		}
		try
		{
			iomjp.ape.Cursor = Cursors.WaitCursor;
			List<CGocatorSensor> list = diagnoseProvider.DoCommandEx(DiagCommandType.GocatorDiscover, null) as List<CGocatorSensor>;
			if (list == null)
			{
				MessageBox.Show(this, global::iomf.ioma("GocatorDiscoveryError"), global::iomf.ioma("GocatorDiscovery"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			else if (list.Count == 0)
			{
				MessageBox.Show(this, global::iomf.ioma("GocatorDiscoveryNoSensors"), global::iomf.ioma("GocatorDiscovery"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else
			{
				this.MergeSensors(list, true);
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(this, ex.Message, global::iomf.ioma("GocatorDiscovery"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
		finally
		{
			iomjp.ape.Cursor = Cursors.Default;
		}
	}

	/// <summary>
	/// Incoming values are rounded before merging: X offset to the resolution grid, Z offset and
	/// angle to three decimals. stepsPerMm uses integer division; Resolution 50 gives 20, and 1.234
	/// becomes round(24.68) / 20 = 1.25. Sensors are matched by exact IP string. Matches are
	/// updated in place, and unmatched ones are added only when addMissing is true. The rounding
	/// also changes the objects in the passed list.
	/// </summary>
	private void MergeSensors(List<CGocatorSensor> sensorList, bool addMissing)
	{
		if (base.InvokeRequired)
		{
			base.Invoke(new Action<List<CGocatorSensor>, bool>(this.MergeSensors), new object[]
			{
				sensorList,
				addMissing
			});
			return;
		}
		foreach (CGocatorSensor sensor in sensorList)
		{
			int stepsPerMm = 1000 / this.gocatorModule.Resolution;
			sensor.XOffset = Math.Round(sensor.XOffset * stepsPerMm) / stepsPerMm;
			sensor.ZOffset = Math.Round(sensor.ZOffset * 1000.0) / 1000.0;
			sensor.Angle = Math.Round(sensor.Angle * 1000.0) / 1000.0;
			CGocatorSensor existing = this.sensors.Find(s => string.Compare(s.IPAddress, sensor.IPAddress) == 0);
			if (existing != null)
			{
				existing.Update(sensor);
			}
			else if (addMissing)
			{
				this.sensors.Add(sensor);
			}
		}
		this.gridControlSensors.RefreshDataSource();
	}

	/// <summary>
	/// Same pattern as tsbConnectSingle_Click, but it acquires profiles from the selected sensor
	/// without aligning.
	/// </summary>
	private void tsbAcqSingle_Click(object sender, EventArgs e)
	{
		if (this.busy)
		{
			this.abortRequested = true;
			return;
		}
		this.busy = true;
		int[] selectedRows = this.gridViewSensors.GetSelectedRows();
		CGocatorSensor sensor = null;
		if (selectedRows != null && selectedRows.Length != 0)
		{
			sensor = (this.gridViewSensors.GetRow(selectedRows[0]) as CGocatorSensor);
		}
		if (sensor == null)
		{
			this.busy = false;
			return;
		}
		List<CGocatorSensor> list = new List<CGocatorSensor>();
		list.Add(sensor);
		this.tsbAcqSingle.Image = IOManagerResources.iomaau;
		this.tsbAcqSingle.ToolTipText = global::iomf.ioma("StrAbort");
		this.tsbConnectAll.Enabled = false;
		this.tsbConnectSingle.Enabled = false;
		this.tsbAcqAll.Enabled = false;
		this.tsbCalibrateSingle.Enabled = false;
		this.tsbCalibrateAll.Enabled = false;
		this.AcquireProfiles(list, false);
	}

	/// <summary>
	/// Acquires profiles from every listed sensor without aligning.
	/// </summary>
	private void tsbAcqAll_Click(object sender, EventArgs e)
	{
		if (this.busy)
		{
			this.abortRequested = true;
			return;
		}
		this.busy = true;
		this.tsbAcqAll.Image = IOManagerResources.iomaau;
		this.tsbAcqAll.ToolTipText = global::iomf.ioma("StrAbort");
		this.tsbConnectAll.Enabled = false;
		this.tsbConnectSingle.Enabled = false;
		this.tsbAcqSingle.Enabled = false;
		this.tsbCalibrateSingle.Enabled = false;
		this.tsbCalibrateAll.Enabled = false;
		this.AcquireProfiles(this.sensors, false);
	}

	/// <summary>
	/// Acquisition for the selected sensor with align set to true.
	/// </summary>
	private void tsbCalibrateSingle_Click(object sender, EventArgs e)
	{
		if (this.busy)
		{
			this.abortRequested = true;
			return;
		}
		this.busy = true;
		int[] selectedRows = this.gridViewSensors.GetSelectedRows();
		CGocatorSensor sensor = null;
		if (selectedRows != null && selectedRows.Length != 0)
		{
			sensor = (this.gridViewSensors.GetRow(selectedRows[0]) as CGocatorSensor);
		}
		if (sensor == null)
		{
			this.busy = false;
			return;
		}
		List<CGocatorSensor> list = new List<CGocatorSensor>();
		list.Add(sensor);
		this.tsbCalibrateSingle.Image = IOManagerResources.iomaau;
		this.tsbCalibrateSingle.ToolTipText = global::iomf.ioma("StrAbort");
		this.tsbConnectAll.Enabled = false;
		this.tsbConnectSingle.Enabled = false;
		this.tsbAcqAll.Enabled = false;
		this.tsbAcqSingle.Enabled = false;
		this.tsbCalibrateAll.Enabled = false;
		this.AcquireProfiles(list, true);
	}

	/// <summary>
	/// Acquisition for every listed sensor with align set to true.
	/// </summary>
	private void tsbCalibrateAll_Click(object sender, EventArgs e)
	{
		if (this.busy)
		{
			this.abortRequested = true;
			return;
		}
		this.busy = true;
		this.tsbCalibrateAll.Image = IOManagerResources.iomaau;
		this.tsbCalibrateAll.ToolTipText = global::iomf.ioma("StrAbort");
		this.tsbConnectAll.Enabled = false;
		this.tsbConnectSingle.Enabled = false;
		this.tsbAcqSingle.Enabled = false;
		this.tsbCalibrateSingle.Enabled = false;
		this.tsbAcqAll.Enabled = false;
		this.AcquireProfiles(this.sensors, true);
	}

	/// <summary>
	/// Local edits are pushed into the module first, then the module's ioca and the owner's ioma
	/// run before the confirmation message.
	/// </summary>
	private void tsbGenSignals_Click(object sender, EventArgs e)
	{
		this.ApplyToModule();
		if (this.gocatorModule != null)
		{
			this.gocatorModule.ioca();
			this.owner.ioma();
			MessageBox.Show(global::iomf.ioma("GocatorSignalsUpdated"));
		}
	}

	/// <summary>
	/// This callback reports errors in message boxes instead of the status box, and the calibration
	/// tab is brought forward. Unlike TestConnection, an empty list still goes to the provider;
	/// only null stops early. The align flag and the module's Resolution travel in the arguments,
	/// and Finished is handled as in TestConnection.
	/// </summary>
	private void AcquireProfiles(List<CGocatorSensor> sensorList, bool align)
	{
		this.gridViewSensors.PostEditor();
		this.tabCtrlSensorDiag.SelectedTab = this.tabCalibration;
		GocatorConnControl.OperationCallback callback = new GocatorConnControl.OperationCallback(this, false);
		if (sensorList == null)
		{
			callback.Finished();
			return;
		}
		IDiagnoseProvider3 diagnoseProvider = iomjp.ape.iomhb(true) as IDiagnoseProvider3;
		if (diagnoseProvider == null)
		{
			callback.Finished();
			return;
		}
		iomjp.ape.Cursor = Cursors.WaitCursor;
		try
		{
			CGocatorGetProfileArgs profileArgs = new CGocatorGetProfileArgs(sensorList, this.gocatorModule.SensorReadOnly, callback, align, this.gocatorModule.Resolution);
			if (!(bool)diagnoseProvider.DoCommandEx(DiagCommandType.GocatorGetProfile, profileArgs))
			{
				callback.Finished();
			}
		}
		catch (Exception ex)
		{
			callback.Report(qualeliaMessageType.Error, ex.Message, false);
			callback.Finished();
		}
	}

	/// <summary>
	/// Replaces the plotted profiles with the new set; null shows an error box and leaves the graph
	/// empty. Profiles without data are not plotted, but every profile's Config still goes through
	/// MergeSensors with addMissing false, so only sensors already in the grid are updated.
	/// </summary>
	public void OnProfilesReceived(List<CGocatorProfileData> profiles)
	{
		if (base.InvokeRequired)
		{
			base.Invoke(new Action<List<CGocatorProfileData>>(this.OnProfilesReceived), new object[]
			{
				profiles
			});
			return;
		}
		this.profileGraph.ClearProfiles();
		if (profiles == null)
		{
			MessageBox.Show(this, global::iomf.ioma("GocatorAcqProfileError"), global::iomf.ioma("GocatorAcqProfile"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return;
		}
		for (int i = 0; i < profiles.Count; i++)
		{
			CGocatorProfileData profile = profiles[i];
			if (profile.Data != null && profile.Data.Length != 0)
			{
				this.profileGraph.AddProfile(profiles[i].Config.Name, profile);
			}
		}
		this.profileGraph.Invalidate(true);
		this.profileGraph.AutoScaleAll();
		List<CGocatorSensor> list = new List<CGocatorSensor>();
		foreach (CGocatorProfileData profileData in profiles)
		{
			list.Add(profileData.Config);
		}
		this.MergeSensors(list, false);
	}

	/// <summary>
	/// Copies the alignment state onto sensors matched by IP address; unknown addresses are
	/// ignored.
	/// </summary>
	public void OnSensorStatesReceived(List<GocatorSensorState> states)
	{
		if (base.InvokeRequired)
		{
			base.Invoke(new Action<List<GocatorSensorState>>(this.OnSensorStatesReceived), new object[]
			{
				states
			});
			return;
		}
		foreach (GocatorSensorState state in states)
		{
			CGocatorSensor sensor = this.sensors.Find(s => string.Compare(s.IPAddress, state.IPAddress) == 0);
			if (sensor != null)
			{
				sensor.AlignmentState = state.AlignmentState;
			}
		}
		this.gridControlSensors.RefreshDataSource();
	}

	/// <summary>
	/// Opens the entered address with Process.Start, and holding Shift appends an extra query.
	/// Empty text shows an error, and text that is not a valid IP address is ignored without a
	/// message. The parsed IPAddress, not the raw text, is formatted into the URL.
	/// </summary>
	private void repItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
	{
		DevExpress.XtraEditors.ButtonEdit buttonEdit = sender as DevExpress.XtraEditors.ButtonEdit;
		if (buttonEdit == null)
		{
			MessageBox.Show(this, string.Format(IOManagerResources.iomvo, "INVALID", "Unexpected error"), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return;
		}
		string text = (string)buttonEdit.EditValue;
		if (string.IsNullOrEmpty(text))
		{
			MessageBox.Show(this, string.Format(IOManagerResources.iomvo, "http://" + text, "Invalid IP address"), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return;
		}
		IPAddress ipAddress;
		if (IPAddress.TryParse(text, out ipAddress))
		{
			string url = string.Format("http://{0}", ipAddress);
			if (Control.ModifierKeys.HasFlag(Keys.Shift))
			{
				url += "/?advanced=1";
			}
			try
			{
				Process.Start(url);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, string.Format(IOManagerResources.iomvo, url, ex.Message), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}

	/// <summary>
	/// Disposes the designer container if one was created.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (this.components != null)
			{
				this.components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The module last passed to LoadModule, cast to iocaaq; null before that.
	/// </summary>
	private iocaaq gocatorModule;

	private iomaq statusBox;

	private List<CGocatorSensor> sensors;

	/// <summary>
	/// X step in millimetres used to snap edited X offsets; set in LoadModule.
	/// </summary>
	private double xResolutionMm;

	private iomaic owner;

	/// <summary>
	/// Set while the X-offset handler writes its own cell value, to stop it handling that change
	/// again.
	/// </summary>
	private bool updatingCell;

	/// <summary>
	/// True from an operation click until OnOperationFinished, including while a command is in
	/// progress.
	/// </summary>
	private bool busy;

	/// <summary>
	/// Set by a second click on an operation button; read and cleared by OperationCallback.Report,
	/// which then throws.
	/// </summary>
	public bool abortRequested;

	private GocatorConnControl.ProfileGraphManager profileGraph;

	private IContainer components;

	private GroupBox gbSensors;

	private DevExpress.XtraGrid.GridControl gridControlSensors;

	private DevExpress.XtraGrid.Views.Grid.GridView gridViewSensors;

	private DevExpress.XtraGrid.Columns.GridColumn colName;

	private DevExpress.XtraGrid.Columns.GridColumn colIP;

	private DevExpress.XtraGrid.Columns.GridColumn colXOffset;

	private DevExpress.XtraGrid.Columns.GridColumn colZOffset;

	private DevExpress.XtraGrid.Columns.GridColumn colAngle;

	private Crownwood.DotNetMagic.Controls.TabControl tabCtrlSensorDiag;

	private Crownwood.DotNetMagic.Controls.TabPage tabStatus;

	private Crownwood.DotNetMagic.Controls.TabPage tabCalibration;

	private SplitContainer splitContainer;

	private Panel pnlStatus;

	private ToolStrip sensorListToolstrip;

	private ToolStripButton tsbAdd;

	private ToolStripButton tsbRemove;

	private ToolStripSeparator toolStripSeparator1;

	private ToolStripButton tsbConnectSingle;

	private ToolStripButton tsbAcqSingle;

	private ToolStripSeparator toolStripSeparator2;

	private ToolStripButton tsbConnectAll;

	private ToolStripButton tsbAcqAll;

	private ToolStripButton tsbDiscover;

	private ToolStripSeparator toolStripSeparator3;

	private ToolStripButton tsbCalibrateSingle;

	private ToolStripButton tsbCalibrateAll;

	private DevExpress.XtraGrid.Columns.GridColumn colBank;

	private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItBankSpinEdit;

	private DevExpress.XtraGrid.Columns.GridColumn colExpTime;

	private ToolStripSeparator toolStripSeparator4;

	private ToolStripButton tsbGenSignals;

	private DevExpress.XtraGrid.Columns.GridColumn colAligned;

	private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repItemCheckEdit;

	private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repItemButtonEdit;

	private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repItemCheckEdit_ReadOnly;

	/// <summary>
	/// Given to the diagnose provider; deriving from MarshalByRefObject lets calls on it be made by
	/// reference across application domains.
	/// </summary>
	private class OperationCallback : MarshalByRefObject, IQualeliaCallback2, IQualeliaCallback
	{
		public OperationCallback(GocatorConnControl owner, bool reportToStatus)
		{
			this.owner = owner;
			this.reportToStatus = reportToStatus;
		}

		public void Finished()
		{
			if (this.owner != null)
			{
				this.owner.OnOperationFinished();
			}
		}

		/// <summary>
		/// The abort check runs first, on the caller's thread: the thrown exception carries the
		/// abort to the code that called Report. The call is then moved to the UI thread.
		/// Status-mode callbacks append every message to the status box, and the others show only
		/// errors, in a message box.
		/// </summary>
		public void Report(qualeliaMessageType type, string message, bool isLink)
		{
			if (this.owner != null && this.owner.abortRequested)
			{
				this.owner.abortRequested = false;
				throw new Exception("Aborted by user");
			}
			if (this.owner.InvokeRequired)
			{
				this.owner.Invoke(new Action<qualeliaMessageType, string, bool>(this.Report), new object[]
				{
					type,
					message,
					isLink
				});
				return;
			}
			if (this.reportToStatus)
			{
				this.owner.statusBox.ioma(type, message, isLink);
				return;
			}
			if (type == qualeliaMessageType.Error)
			{
				MessageBox.Show(this.owner, message, global::iomf.ioma("GocatorAcqProfile"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Dispatches by key, and other keys are ignored. A value of the wrong type arrives at the
		/// handler as null, which OnProfilesReceived treats as an acquisition error.
		/// </summary>
		public void ObjectFound(string key, object value)
		{
			if (this.owner == null)
			{
				return;
			}
			if (key == "Profile")
			{
				this.owner.OnProfilesReceived(value as List<CGocatorProfileData>);
				return;
			}
			if (key == "SensorStates")
			{
				this.owner.OnSensorStatesReceived(value as List<GocatorSensorState>);
			}
		}

		private GocatorConnControl owner;

		private bool reportToStatus;
	}

	/// <summary>
	/// A single-plot graph with toolbar, legend, gripper and signal bars hidden. It passes -3 to
	/// its base, the same number ProfileChannel reports as ProviderId.
	/// </summary>
	private class ProfileGraphManager : GraphManager
	{
		public ProfileGraphManager(IViewHost3 host) : base(false, -3, host)
		{
			this.fileRange = default(TimeRange);
			base.Config.CustomLegendString = "";
			base.Config.CustomTooltipString = "";
			base.Config.ShowToolbar = false;
			base.Config.ShowSignalBars = false;
			base.Config.ShowGripper = false;
			base.Config.LegendFormat = LegendFormat.NoLegend;
			base.Config.LayoutType = LayoutType.SinglePlot;
			base.Locked = true;
			base.MainControl.Dock = DockStyle.Fill;
			this.ClearProfiles();
		}

		/// <summary>
		/// New axes get the profile range gathered so far once it is non-empty.
		/// </summary>
		public override XAxis CreateDefaultXAxis(GraphType graphType)
		{
			GocatorXAxis gocatorXAxis = new GocatorXAxis(this);
			if (!this.fileRange.IsEmpty)
			{
				gocatorXAxis.SetFileRange(this.fileRange);
			}
			return gocatorXAxis;
		}

		/// <summary>
		/// Each profile gets its own static channel, with an id taken from a running counter; the
		/// third profile after a clear uses "[0:2]". Sample positions run from XOffset in
		/// XResolution steps, so offset 1000, resolution 50 and 5 points cover 1000 to 1200. A
		/// range that differs from fileRange widens fileRange to enclose it and is pushed to the
		/// axis; an identical range only notifies the axis of new data.
		/// </summary>
		public void AddProfile(string name, CGocatorProfileData profile)
		{
			string prefix = "[0:";
			int index = this.channelCount++;
			StaticChannelRef staticChannelRef = ChannelRef.CreateChannelRef(StaticChannelRef.CreateCompatibleId(prefix + index.ToString() + "]"), GraphManViewPlugin.DefaultHost, base.ProviderId) as StaticChannelRef;
			this.yAxis.AddChannel(staticChannelRef, -1);
			GocatorConnControl.ProfileChannel channel = new GocatorConnControl.ProfileChannel(name, profile.XResolution);
			staticChannelRef.SetData(channel);
			qualelia.TimeRange timeRange = new qualelia.TimeRange((long)profile.XOffset, (long)(profile.XOffset + (profile.Data.Length - 1) * profile.XResolution));
			channel.SetValues(profile.Data, timeRange);
			TimeRange profileRange = new TimeRange(timeRange.Begin, timeRange.End);
			GocatorXAxis gocatorXAxis = base.XAxis as GocatorXAxis;
			if (gocatorXAxis != null)
			{
				if (profileRange != this.fileRange)
				{
					if (profileRange.Begin < this.fileRange.Begin)
					{
						this.fileRange.Begin = profileRange.Begin;
					}
					if (profileRange.End > this.fileRange.End)
					{
						this.fileRange.End = profileRange.End;
					}
					gocatorXAxis.SetFileRange(this.fileRange);
				}
				else
				{
					gocatorXAxis.OnNewSignalDataAvailable();
				}
			}
			base.LayoutLegends();
		}

		/// <summary>
		/// Resets the channel counter and builds one fresh YT graph with a Y axis scaled 0 to 100
		/// for new channels to attach to. fileRange keeps its extent across clears.
		/// </summary>
		public void ClearProfiles()
		{
			base.ClearAllGraphs();
			this.channelCount = 0;
			Graph graph = base.CreateGraph(GraphType.YT, 0);
			this.yAxis = new YAxis(graph, new ScaleDouble(0.0, 100.0));
			this.DoLayout();
		}

		/// <summary>
		/// Union of the X ranges of the profiles added so far.
		/// </summary>
		private TimeRange fileRange;

		private YAxis yAxis;

		private int channelCount;
	}

	/// <summary>
	/// Serves one profile from memory: sample i sits at range.Begin + i * timebase, the unit is um,
	/// and CloneData returns the same instance.
	/// </summary>
	private class ProfileChannel : IChannelInfo2, IChannelInfo, IChannel, IChannelData
	{
		private class ProfileIterator : IChannelDataIterator
		{
			public ProfileIterator(GocatorConnControl.ProfileChannel channel, TimeRange range)
			{
				this.channel = channel;
				this.range = range;
				this.GotoX(range.Begin);
			}

			public long Timebase
			{
				get
				{
					return this.channel.Timebase;
				}
			}

			public long CurrentX
			{
				get
				{
					return this.currentX;
				}
			}

			/// <summary>
			/// Indexes outside the array read as NaN, as they do in CurrentFloat.
			/// </summary>
			public float CurrentValue
			{
				get
				{
					if (this.index >= 0 && this.index < this.channel.values.Length)
					{
						return this.channel.values[this.index];
					}
					return float.NaN;
				}
			}

			public float CurrentFloat
			{
				get
				{
					if (this.index >= 0 && this.index < this.channel.values.Length)
					{
						return this.channel.values[this.index];
					}
					return float.NaN;
				}
			}

			public bool CurrentBool
			{
				get
				{
					return this.CurrentFloat != 0f;
				}
			}

			public double CurrentDouble
			{
				get
				{
					return (double)this.CurrentFloat;
				}
			}

			/// <summary>
			/// This channel has no integer view, so the value is long.MinValue.
			/// </summary>
			public long CurrentLong
			{
				get
				{
					return long.MinValue;
				}
			}

			/// <summary>
			/// Maps x to a sample index by integer division, clamped at 0 below but not above, and
			/// snaps currentX to that sample. With Begin 1000, timebase 50 and x 1120, the index is
			/// 2 and currentX is 1100.
			/// </summary>
			public virtual void GotoX(long x)
			{
				this.index = Math.Max(0, (int)((x - this.channel.range.Begin) / this.channel.Timebase));
				this.currentX = this.channel.range.Begin + this.channel.Timebase * (long)this.index;
			}

			public void NextX(long x)
			{
				this.GotoX(x);
			}

			public void Next()
			{
				this.index++;
				this.currentX += this.channel.Timebase;
			}

			/// <summary>
			/// Skips runs of equal values: it advances until the value changes and then steps back
			/// one, so it lands on the last sample of the run, unless the change is at the very
			/// next sample. The step-back loop keeps currentX within range.End. Values 5, 5, 5, 7
			/// from index 0 stop at index 2. If no change is found, it jumps to the last sample
			/// inside the range.
			/// </summary>
			public virtual void NextPoint()
			{
				float previousValue = this.CurrentFloat;
				int startIndex = this.index;
				this.index++;
				while (this.index < this.channel.values.Length)
				{
					float value = this.CurrentFloat;
					if (value != previousValue)
					{
						if (this.index - startIndex > 1)
						{
							this.index--;
						}
						this.currentX = this.channel.range.Begin + this.channel.Timebase * (long)this.index;
						while (this.currentX > this.range.End && this.index - startIndex > 1)
						{
							this.index--;
							this.currentX -= this.channel.Timebase;
						}
						return;
					}
					previousValue = value;
					this.index++;
				}
				int lastIndex = (int)Math.Min((long)(this.channel.values.Length - 1), (this.range.End - this.channel.range.Begin) / this.channel.Timebase);
				if (startIndex < lastIndex)
				{
					this.index = lastIndex;
				}
				this.currentX = this.channel.range.Begin + this.channel.Timebase * (long)this.index;
			}

			/// <summary>
			/// The end is reached once currentX passes range.End, which Read has already clipped to
			/// the channel's data.
			/// </summary>
			public bool IsEob()
			{
				return this.currentX > this.range.End;
			}

			protected GocatorConnControl.ProfileChannel channel;

			protected TimeRange range;

			protected long currentX;

			protected int index;
		}

		public ProfileChannel(string name, int timebase)
		{
			this.channelName = name;
			this.timebase = timebase;
		}

		/// <summary>
		/// Keeps the array reference and converts the range to the client TimeRange type that the
		/// iterator and lookups use.
		/// </summary>
		public void SetValues(float[] values, qualelia.TimeRange range)
		{
			this.values = values;
			this.range = new TimeRange(range.Begin, range.End);
		}

		public string Id
		{
			get
			{
				return "{static}" + this.channelName;
			}
		}

		public IChannel Channel
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// True once values have been set; the setter ignores its value.
		/// </summary>
		public bool Valid
		{
			get
			{
				return this.values != null;
			}
			set
			{
			}
		}

		public IChannelData Data
		{
			get
			{
				return this;
			}
		}

		public IChannelData CloneData()
		{
			return this;
		}

		public int ProviderId
		{
			get
			{
				return -3;
			}
		}

		public string IdString
		{
			get
			{
				return this.Id;
			}
		}

		public string Name
		{
			get
			{
				return "";
			}
		}

		public string Unit
		{
			get
			{
				return "um";
			}
		}

		public bool Digital
		{
			get
			{
				return false;
			}
		}

		public bool IsText
		{
			get
			{
				return false;
			}
		}

		public int ImageIndex
		{
			get
			{
				return 0;
			}
		}

		public int Timebase
		{
			get
			{
				return this.timebase;
			}
		}

		public long TimebaseL
		{
			get
			{
				return (long)this.timebase;
			}
		}

		public string Comment1
		{
			get
			{
				return "";
			}
		}

		public string Comment2
		{
			get
			{
				return "";
			}
		}

		public int DataType
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Clips the caller's range in place through the ref parameter, then iterates over the
		/// clipped range.
		/// </summary>
		public IChannelDataIterator Read(ref TimeRange requestedRange)
		{
			requestedRange.Intersect(this.range);
			return new GocatorConnControl.ProfileChannel.ProfileIterator(this, requestedRange);
		}

		public TimeRange AvailableTimeRange
		{
			get
			{
				return this.range;
			}
		}

		/// <summary>
		/// Integer division truncates toward zero, so an x up to one timebase before Begin still
		/// maps to index 0. Beyond the end, the last value is returned: with Begin 1000, timebase
		/// 50 and 5 values, x 1300 gives index 6 and returns the last value.
		/// </summary>
		public float GetFloat(long x)
		{
			if (this.values == null || this.values.Length == 0)
			{
				return float.NaN;
			}
			int index = (int)((x - this.range.Begin) / (long)this.timebase);
			if (index < 0)
			{
				return float.NaN;
			}
			if (index >= this.values.Length)
			{
				return this.values[this.values.Length - 1];
			}
			return this.values[index];
		}

		public double GetDouble(long x)
		{
			return (double)this.GetFloat(x);
		}

		/// <summary>
		/// Same as CurrentLong: there is no integer view, so this returns long.MinValue.
		/// </summary>
		public long GetLong(long x)
		{
			return long.MinValue;
		}

		private string channelName;

		private float[] values;

		private TimeRange range;

		private int timebase;
	}
}
