/*
 * Configures an I/O module of type M1RequestModule with a Connection tab and a variable dialog for
 * assigning symbols to its signal grids. AddTabPages keeps the connection page at index 1 and puts
 * the analog tab before the digital tab. RefreshData, ConnectToPlc and the tab-change handler
 * decide whether the "Select M1 variables" link is enabled. That depends on the model being
 * writable and on the connection manager holding a connection for the module's IP address. Symbols
 * chosen in the single shared dialog reach the grids through SetVariable. When a grid has no empty
 * row left, SetVariable grows the signal count in blocks of 16.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using DevExpress.XtraGrid.Views.Base;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

internal class AudioDeviceConfigurationModule : IoBaseConfigurationModule
{
	private IContainer components;

	private BorderedPanel addPanel;

	protected TabPage _connectionPage;

	protected LinkLabel _linkEditSymbols;

	protected IM1ConnectionControl _connectionControl;

	/// <summary>
	/// Set to false in the constructor; Diagnose passes the call to the base class only while this
	/// is true.
	/// </summary>
	protected bool _isCommunicating;

	protected M1VariableDialog _m1Dialog;

	/// <summary>
	/// Passed to CheckConfigurationChanged on the first RefreshData only, then cleared.
	/// </summary>
	private bool _firstRefresh = true;

	public AudioDeviceConfigurationModule()
	{
		InitializeComponent();
		_isCommunicating = false;
		// Creates _connectionControl, which AddTabPages wraps in the Connection page, so it has to
		// exist before pages are added.
		InitConnectionControl();
		_analogGrid.AllowDrop = true;
		_digitalGrid.AllowDrop = true;
		_tabControl.SelectedIndex = 0;
		// Subscribed after SelectedIndex is set, so selecting the first tab here does not run the
		// handler.
		_tabControl.SelectionChanged += Control_TabSelectionChanged;
		_tabControl.AllowDrop = true;
		AutoScaleMode = AutoScaleMode.None;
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
		components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(AudioDeviceConfigurationModule));
		addPanel = new BorderedPanel();
		_linkEditSymbols = new LinkLabel();
		_tabControl.SuspendLayout();
		_modTab.SuspendLayout();
		((ISupportInitialize)_pictureBox).BeginInit();
		_analogTab.SuspendLayout();
		_digitalTab.SuspendLayout();
		addPanel.SuspendLayout();
		SuspendLayout();
		_tabControl.Controls.SetChildIndex(_modTab, 0);
		resources.ApplyResources(_tabControl, "tabControl1");
		resources.ApplyResources(_pictureBox, "pictureBox1");
		resources.ApplyResources(_analogTab, "analogTab");
		resources.ApplyResources(_digitalTab, "digitalTab");
		_modTab.Controls.Add(addPanel);
		resources.ApplyResources(_modTab, "modTab");
		_modTab.Controls.SetChildIndex(_propGrid, 0);
		_modTab.Controls.SetChildIndex(_pictureBox, 0);
		_modTab.Controls.SetChildIndex(addPanel, 0);
		_propGrid.Size = new Size(338, 463);
		resources.ApplyResources(_propGrid, "propGrid");
		resources.ApplyResources(addPanel, "addPanel");
		addPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		addPanel.BorderColor = SystemColors.ControlDark;
		addPanel.Controls.Add(_linkEditSymbols);
		addPanel.Location = new Point(16, 476);
		addPanel.Name = "addPanel";
		addPanel.Size = new Size(338, 32);
		addPanel.TabIndex = 5;
		resources.ApplyResources(_linkEditSymbols, "linkEditSymbols");
		_linkEditSymbols.AutoSize = true;
		_linkEditSymbols.ImeMode = ImeMode.NoControl;
		_linkEditSymbols.LinkArea = new LinkArea(0, 30);
		_linkEditSymbols.LinkBehavior = LinkBehavior.AlwaysUnderline;
		_linkEditSymbols.Location = new Point(5, 8);
		_linkEditSymbols.Name = "linkEditSymbols";
		_linkEditSymbols.Size = new Size(103, 17);
		_linkEditSymbols.TabIndex = 0;
		_linkEditSymbols.TabStop = true;
		_linkEditSymbols.Text = "Select M1 variables";
		_linkEditSymbols.UseCompatibleTextRendering = true;
		_linkEditSymbols.Click += LinkEditSymbols_Clicked;
		resources.ApplyResources(this, "$this");
		AutoScaleDimensions = new SizeF(6f, 13f);
		Name = "M1RequestModuleControl";
		_tabControl.ResumeLayout(false);
		_modTab.ResumeLayout(false);
		_modTab.PerformLayout();
		((ISupportInitialize)_pictureBox).EndInit();
		_analogTab.ResumeLayout(false);
		_digitalTab.ResumeLayout(false);
		addPanel.ResumeLayout(false);
		addPanel.PerformLayout();
		ResumeLayout(false);
	}

	protected virtual void InitConnectionControl()
	{
		_connectionControl = new M1ConnectionControl();
	}

	/// <summary>
	/// Reuses one Connection page and keeps it at index 1, removing and reinserting it if it has
	/// moved. It then puts analog before digital. Example: analog at 3 and digital at 2 → removing
	/// digital shifts analog to 2 → inserting digital at 3 gives analog 2, digital 3.
	/// </summary>
	protected override void AddTabPages(bool writable)
	{
		base.AddTabPages(writable);
		if (_connectionPage == null)
		{
			_connectionPage = new TabPage(Strings.GetString("Connection"), _connectionControl as Control, _tabControl.ImageList, 89);
			_tabControl.TabPages.Insert(1, _connectionPage);
		}
		else if (_tabControl.TabPages.IndexOf(_connectionPage) != 1)
		{
			if (_tabControl.TabPages.Contains(_connectionPage))
			{
				_tabControl.TabPages.Remove(_connectionPage);
			}
			_tabControl.TabPages.Insert(1, _connectionPage);
		}
		int analogTabIndex = _tabControl.TabPages.IndexOf(_analogTab);
		int digitalTabIndex = _tabControl.TabPages.IndexOf(_digitalTab);
		// An index of 0 or -1 (tab absent or first) skips the reordering.
		if (analogTabIndex > 0 && digitalTabIndex > 0 && analogTabIndex > digitalTabIndex)
		{
			if (_tabControl.TabPages.Contains(_digitalTab))
			{
				_tabControl.TabPages.Remove(_digitalTab);
			}
			_tabControl.TabPages.Insert(analogTabIndex, _digitalTab);
		}
	}

	protected override void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
	{
		base.OnPropertyValueChanged(s, e);
		// A bus change resyncs the tabs of link 1 for output modules and link 0 otherwise.
		if (e.ChangedItem.PropertyDescriptor.Name == "BusNr")
		{
			ConfigurationWindow2.Instance.SynchronizeTabs(_ioModel.Links[(_direction == IoDirection.Output) ? 1 : 0]);
		}
	}

	protected override void RefreshConnectionData()
	{
		base.RefreshConnectionData();
		_linkEditSymbols.Enabled = !_ioModel.IsReadOnly;
		_connectionControl.UpdateUI(_ioModel.IsReadOnly);
	}

	/// <summary>
	/// Opens no connection; it only enables the link when the model is writable, an IP address is
	/// set and the manager already has a connection for it.
	/// </summary>
	protected void ConnectToPlc()
	{
		if (_ioModel.IsReadOnly)
		{
			_linkEditSymbols.Enabled = false;
			return;
		}
		string ipaddress = GetIPAddress();
		if (ipaddress.Length == 0 || M1ConnectionManager.Instance.GetConnection(ipaddress) == null)
		{
			_linkEditSymbols.Enabled = false;
			return;
		}
		_linkEditSymbols.Enabled = true;
	}

	/// <summary>
	/// Creates the dialog on first use, 10 pixels right and down from the parent form, and
	/// registers it as owned by the configuration window. The Disposed handler clears the field, so
	/// the next call after disposal builds a new dialog. The variable list is reassigned on every
	/// call.
	/// </summary>
	public virtual M1VariableDialog GetVariableDialog()
	{
		if (_m1Dialog == null)
		{
			_m1Dialog = new M1VariableDialog(this);
			System.Drawing.Point loc = ParentForm.Location;
			loc.Offset(10, 10);
			_m1Dialog.Location = loc;
			_m1Dialog.Disposed += OnM1DialogClosed;
			ConfigurationWindow2.Instance.AddOwnedForm(_m1Dialog);
		}
		_m1Dialog.M1Variables = _connectionControl.ConnectedM1Variables;
		return _m1Dialog;
	}

	protected void OnM1DialogClosed(object sender, EventArgs e)
	{
		if (_m1Dialog != null)
		{
			ConfigurationWindow2 configWin = ConfigurationWindow2.Instance;
			if (configWin != null)
			{
				configWin.RemoveOwnedForm(_m1Dialog);
			}
			// Unhooked before the field is cleared, so a later dialog does not keep a handler
			// pointing to this one.
			_m1Dialog.Disposed -= OnM1DialogClosed;
			_m1Dialog = null;
			configWin?.Activate();
		}
	}

	public void CloseM1VariableDialog()
	{
		if (_m1Dialog != null)
		{
			// Dispose raises Disposed, and OnM1DialogClosed then unregisters the form and clears
			// the field.
			_m1Dialog.Dispose();
			_m1Dialog = null;
		}
	}

	private void HideM1VariableWindow()
	{
		if (_m1Dialog != null)
		{
			_m1Dialog.Hide();
		}
	}

	/// <summary>
	/// Writes a variable's symbol into a signal row and moves focus to the next row. If the target
	/// tab was already selected, it uses the focused row even when that row has a symbol. Otherwise
	/// it switches tabs and looks for the first row with an empty Symbol. If none is found, it
	/// appends one block of rows of the wanted kind and searches again. It returns false when no
	/// row can be found or the row is not an IoGroupSignalProperties.
	/// </summary>
	public virtual bool SetVariable(M1Variable v, bool isDigital)
	{
		DevExpress.XtraGrid.Views.Grid.GridView gridView = null;
		bool updatedTab = false;
		if (isDigital)
		{
			if (!_digitalTab.Selected)
			{
				_tabControl.SelectedTab = _digitalTab;
				updatedTab = true;
			}
			gridView = _digitalGrid.View;
		}
		else
		{
			if (!_analogTab.Selected)
			{
				_tabControl.SelectedTab = _analogTab;
				updatedTab = true;
			}
			gridView = _analogGrid.View;
		}
		int rowHandle = gridView.FocusedRowHandle;
		if (updatedTab)
		{
			bool foundRow = false;
			DevExpress.XtraGrid.Columns.GridColumn gridcol = gridView.Columns["Symbol"];
			for (int i = 0; i < gridView.DataRowCount; i++)
			{
				object cellValue = gridView.GetRowCellValue(i, gridcol);
				if (cellValue == null || cellValue.ToString() == "")
				{
					rowHandle = i;
					gridView.FocusedRowHandle = rowHandle;
					foundRow = true;
					break;
				}
			}
			if (!foundRow)
			{
				// A delta of 1 is rounded up to 16 inside AppendGridRows, so a full digital grid
				// grows by 16 digital rows.
				AppendGridRows(isDigital ? 0 : 1, isDigital ? 1 : 0);
				for (int j = 0; j < gridView.DataRowCount; j++)
				{
					object cellValue2 = gridView.GetRowCellValue(j, gridcol);
					if (cellValue2 == null || cellValue2.ToString() == "")
					{
						rowHandle = j;
						gridView.FocusedRowHandle = rowHandle;
						foundRow = true;
						break;
					}
				}
			}
			if (!foundRow)
			{
				MessageBox.Show(ParentForm, Strings.GetString("NoMoreFreeSignals"), ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
		}
		// No focused row (handle -1) falls back to row 0.
		if (rowHandle < 0)
		{
			rowHandle = 0;
			gridView.FocusedRowHandle = rowHandle;
		}
		if (!(gridView.GetRow(rowHandle) is IoGroupSignalProperties ioGrpSgnl))
		{
			return false;
		}
		(ioGrpSgnl as IoSignalProperties).UsrDefName = v.Symbol;
		gridView.SetRowCellValue(rowHandle, gridView.Columns["Symbol"], v.GetSymbolLink());
		rowHandle++;
		// After the last row, focus moves to row 0 of the other tab. Resetting to -1 first makes
		// the following assignment a real focus change.
		if (rowHandle == gridView.DataRowCount)
		{
			if (_digitalTab.Selected)
			{
				gridView = _analogGrid.View;
				_analogTab.Selected = true;
			}
			else
			{
				gridView = _digitalGrid.View;
				_digitalTab.Selected = true;
			}
			gridView.FocusedRowHandle = -1;
			rowHandle = 0;
		}
		gridView.FocusedRowHandle = rowHandle;
		return true;
	}

	/// <summary>
	/// Only modules implementing IVariableNrSignalsModule can grow. Each delta is rounded up to a
	/// multiple of 16: 1 → 16, 17 → 32, and 0 or negative → 0. The tab pages are rebuilt only when
	/// a signal kind goes from zero signals to some. The analog tab and the property grid are
	/// refreshed on every call that gets past the type check.
	/// </summary>
	protected virtual void AppendGridRows(int analogDelta, int digitalDelta)
	{
		bool tabModsChanged = false;
		IVariableNrSignalsModule numMods = _ioModel as IVariableNrSignalsModule;
		if (numMods == null)
		{
			return;
		}
		analogDelta = 16 * ((analogDelta + 15) / 16);
		digitalDelta = 16 * ((digitalDelta + 15) / 16);
		int numAnalog = numMods.NrAnalogSignals + analogDelta;
		int numDigital = numMods.NrDigitalSignals + digitalDelta;
		if (analogDelta > 0)
		{
			if (numMods.NrAnalogSignals == 0)
			{
				tabModsChanged = true;
			}
			numMods.NrAnalogSignals = numAnalog;
		}
		if (digitalDelta > 0)
		{
			if (numMods.NrDigitalSignals == 0)
			{
				tabModsChanged = true;
			}
			numMods.NrDigitalSignals = numDigital;
		}
		if (tabModsChanged)
		{
			UpdateTabPages();
		}
		UpdateAnalogTab();
		_propGrid.Refresh();
	}

	/// <summary>
	/// Focuses the first analog input signal without a symbol, or else the first such digital one.
	/// The dialog is preselected with the symbol of the last filled row before it. If every signal
	/// is filled, focus goes to analog row 0, while the preselected symbol stays the last digital
	/// one.
	/// </summary>
	private void LinkEditSymbols_Clicked(object sender, EventArgs e)
	{
		int rowHandle = -1;
		bool isAnalog = true;
		string symbol = "";
		IoGroupSignalProperties[] analogSignals = _ioModel.GetAnalogSignals(IoDirection.Input, true) as IoGroupSignalProperties[];
		symbol = ((analogSignals.Length != 0) ? analogSignals[0].Symbol : "");
		for (int i = 0; i < analogSignals.Length; i++)
		{
			if (analogSignals[i].Symbol == "")
			{
				rowHandle = i;
				break;
			}
			symbol = analogSignals[i].Symbol;
		}
		if (rowHandle < 0)
		{
			isAnalog = false;
			IoGroupSignalProperties[] digitalSignals = _ioModel.GetDigitalSignals(IoDirection.Input, true) as IoGroupSignalProperties[];
			symbol = ((digitalSignals.Length != 0) ? digitalSignals[0].Symbol : "");
			for (int j = 0; j < digitalSignals.Length; j++)
			{
				if (digitalSignals[j].Symbol == "")
				{
					rowHandle = j;
					break;
				}
				symbol = digitalSignals[j].Symbol;
			}
		}
		if (rowHandle < 0)
		{
			rowHandle = 0;
			isAnalog = true;
		}
		if (isAnalog)
		{
			_analogTab.Selected = true;
			_analogGrid.View.FocusedRowHandle = rowHandle;
		}
		else
		{
			_digitalTab.Selected = true;
			_digitalGrid.View.FocusedRowHandle = rowHandle;
		}
		M1VariableDialog dlg = GetVariableDialog();
		dlg.SelectAssignedVariables = true;
		dlg.SelectionMode = DataTypeMode.Auto;
		dlg.ShowHardwareTab = false;
		dlg.Variable = symbol;
		dlg.Show();
		dlg.Activate();
	}

	/// <summary>
	/// Returns null when the model is not an M1RequestModule.
	/// </summary>
	public string GetIPAddress()
	{
		return (_ioModel as M1RequestModule)?.Connection.IPaddress;
	}

	public void UpdateSymbolLinks()
	{
		_m1Dialog?.UpdateVariableLayout();
	}

	public override void RefreshData(object deviceData, object callbackArg)
	{
		base.RefreshData(deviceData, callbackArg);
		// A changed configuration closes the dialog, so its variable list is not reused.
		if (M1ConnectionManager.Instance.CheckConfigurationChanged(_firstRefresh))
		{
			CloseM1VariableDialog();
		}
		ConnectToPlc();
		_firstRefresh = false;
		_connectionControl.UpdateData(_ioModel as M1RequestModule);
	}

	public override void SaveChanges()
	{
		// The connection control saves first, so its values are in the model before the base class
		// saves.
		_connectionControl.SaveChanges();
		base.SaveChanges();
	}

	public override void Diagnose(IDiagnoseProvider diagnoseProvider)
	{
		if (_isCommunicating)
		{
			base.Diagnose(diagnoseProvider);
		}
	}

	public override void Diagnose_Init(string arg, int port, object[] dataModels)
	{
	}

	/// <summary>
	/// Any new selection applies pending edits. Leaving the Connection page saves it and rechecks
	/// whether the link can be enabled with the possibly new address.
	/// </summary>
	private void Control_TabSelectionChanged(TabControl s, TabPage oldTab, TabPage newTab)
	{
		if (newTab != null)
		{
			ApplyPendingChanges();
		}
		if (oldTab == _connectionPage)
		{
			_connectionControl.SaveChanges();
			_propGrid.Refresh();
			ConnectToPlc();
		}
	}
}
