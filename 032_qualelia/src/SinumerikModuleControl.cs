/*
 * A WinForms editor for a Sinumerik-type I/O module that extends iomjl with a connection tab, an
 * optional diagnostics tab, a floating NckVariableEditForm symbol browser and import of .var files
 * into the analog and digital signal grids. iomax raises loadingModule and suppressSignalEvents,
 * so signal, connection and tab events are ignored until the connection editor has received the
 * module; dynamic addressing is reapplied afterwards. Edits in either grid flow through
 * OnSignalPropertyChanged, which clears template names, recomputes a signal's Active flag and,
 * when activation flips, reconfigures the RowSource/ColumnSource editors. Diagnostic requests and
 * responses go to the diagnostics control or to the base class depending on the selected tab.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraEditors.Repository;
using qualelia;
using qualelia.Client;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.Sinumerik;
using cytaRio.Shared.Gui.Controls.Tree;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

internal class SinumerikModuleControl : iomjl
{
	/// <summary>
	/// firstLoad starts true so the first iomax passes true to iomads.ioma.ionw. The same focus,
	/// property-change and context-menu handlers are wired to both grids iomdd and iomde. The
	/// connection control is left null here and is created lazily in iomag.
	/// </summary>
	public SinumerikModuleControl()
	{
		this.firstLoad = true;
		this.cpuType = S7CPUType.Undefined;
		this.InitializeComponent();
		this.AttachRowCellStyleHandlers();
		iomadr.InitArtwork();
		this.iomdd.iomb.FocusedRowChanged += this.OnGridFocusedRowChanged;
		this.iomdd.iomh += this.OnSignalPropertyChanged;
		this.iomdd.iomj += this.OnGridContextMenu;
		this.iomde.iomb.FocusedRowChanged += this.OnGridFocusedRowChanged;
		this.iomde.iomh += this.OnSignalPropertyChanged;
		this.iomde.iomj += this.OnGridContextMenu;
		this.iomcv.SelectedIndex = 0;
		this.iomcv.SelectionChanged += this.OnTabSelectionChanged;
		this.diagnosticsControl = new SinumerikDiagnoseControl(this);
		this.diagnosticsControl.Dock = DockStyle.Fill;
		this.connectionControl = null;
		this.AutoScaleMode = AutoScaleMode.None;
	}

	/// <summary>
	/// The connection control is disposed here only while it has no Parent; once it is hosted in
	/// the connection tab it belongs to the control tree and is disposed with it.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (this.components != null)
			{
				this.components.Dispose();
			}
			if (this.connectionControl != null && this.connectionControl.Parent == null)
			{
				this.connectionControl.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Rebuilds the tab layout: the connection tab is kept at index 1, and the diagnostics tab is
	/// present only while iomcz.ioct(iomdf) is true.
	/// </summary>
	protected override void iomag(bool a)
	{
		base.iomag(a);
		// Created on the first call only, so OnConnectionChanged is subscribed once.
		if (this.connectionControl == null)
		{
			this.connectionControl = new iomaco();
			this.connectionControl.ioma += this.OnConnectionChanged;
		}
		this.connectionEditor = this.connectionControl;
		if (this.connectionEditor != null)
		{
			// The page is created once; on later calls it is re-inserted at index 1 if it was
			// removed or moved.
			if (this.connectionTab == null)
			{
				this.connectionTab = new TabPage(iomf.ioma("Connection"), this.connectionEditor as Control, this.iomcv.ImageList, 89);
				this.iomcv.TabPages.Insert(1, this.connectionTab);
			}
			else if (this.iomcv.TabPages.IndexOf(this.connectionTab) != 1)
			{
				if (this.iomcv.TabPages.Contains(this.connectionTab))
				{
					this.iomcv.TabPages.Remove(this.connectionTab);
				}
				this.iomcv.TabPages.Insert(1, this.connectionTab);
			}
			this.connectionTab.Control = (this.connectionEditor as Control);
		}
		else if (this.connectionTab != null && this.iomcv.TabPages.Contains(this.connectionTab))
		{
			this.iomcv.TabPages.Remove(this.connectionTab);
		}
		// The diagnostics page is removed, not disposed, so the same page and diagnosticsControl
		// come back when ioct turns true again.
		if (!this.iomcz.ioct(this.iomdf))
		{
			if (this.diagnosticsTab != null && this.iomcv.TabPages.Contains(this.diagnosticsTab))
			{
				this.iomcv.TabPages.Remove(this.diagnosticsTab);
			}
		}
		else if (this.diagnosticsTab == null)
		{
			this.diagnosticsTab = new TabPage(iomf.ioma("Diagnostics"), this.diagnosticsControl, this.iomcv.ImageList, 56);
			this.iomcv.TabPages.Add(this.diagnosticsTab);
		}
		else if (!this.iomcv.TabPages.Contains(this.diagnosticsTab))
		{
			this.iomcv.TabPages.Add(this.diagnosticsTab);
		}
		int index = this.iomcv.TabPages.IndexOf(this.iomdb);
		int index2 = this.iomcv.TabPages.IndexOf(this.iomdc);
		// Keeps iomdb before iomdc: with iomdc at 1 and iomdb at 2, removing iomdc shifts iomdb to
		// 1, and inserting at 2 puts iomdc right after it.
		if (index > 0 && index2 > 0 && index > index2)
		{
			if (this.iomcv.TabPages.Contains(this.iomdc))
			{
				this.iomcv.TabPages.Remove(this.iomdc);
			}
			this.iomcv.TabPages.Insert(index, this.iomdc);
		}
		this.connectionTab.Title = iomf.ioma("Connection");
	}

	/// <summary>
	/// Passes the module's read-only state to the connection editor after the base update.
	/// </summary>
	protected override void ionk()
	{
		base.ionk();
		if (this.connectionEditor != null)
		{
			this.connectionEditor.iosc(this.iomcz.IsReadOnly);
		}
	}

	/// <summary>
	/// The cast below is not null-checked, so iomcz must be an iocbmv here. cpuType, diagnostics
	/// and S7Operand.English are taken from the loaded module only after both flags are lowered.
	/// </summary>
	public override void iomax(object source, object data)
	{
		this.loadingModule = true;
		this.suppressSignalEvents = true;
		base.iomax(source, data);
		iocbmv module = this.iomcz as iocbmv;
		this.connectionEditor.iosa(module);
		this.suppressSignalEvents = false;
		this.loadingModule = false;
		this.cpuType = module.iogc;
		this.diagnosticsControl.SetModule(this.iomcz, this.iomdf);
		qualelia.IoConfiguration.S7Operand.English = this.iomcz.iocc.iocda;
		iomads.ioma.ionw(this.firstLoad);
		this.firstLoad = false;
		// A pending iomai runs once after the load, then the flag is cleared.
		if (this.updatePending)
		{
			this.iomai();
			this.updatePending = false;
		}
		this.UpdateDynamicAddressing(module);
	}

	/// <summary>
	/// Does nothing for null or when dynamic addressing is off. Otherwise it calls iomay, which
	/// also hides the symbol browser, then binds the source editors of both grids to the
	/// configuration that iomda.ioccp returns for this module's number alone.
	/// </summary>
	internal void UpdateDynamicAddressing(iocbmv module)
	{
		if (module == null)
		{
			return;
		}
		if (module.DynamicAddressing)
		{
			this.iomay();
			CIoConfig config = this.iomda.ioccp(new int[]
			{
				this.iomcz.ModuleNr
			});
			SinumerikModuleControl.ConfigureSourceEditors(this.iomdd, config);
			SinumerikModuleControl.ConfigureSourceEditors(this.iomde, config);
		}
	}

	public override void iomay()
	{
		if (this.connectionEditor != null)
		{
			this.connectionEditor.iosb();
		}
		this.HideSymbolBrowser();
		base.iomay();
	}

	private void AttachRowCellStyleHandlers()
	{
		this.iomdd.iomb.RowCellStyle += this.OnGridRowCellStyle;
		this.iomde.iomb.RowCellStyle += this.OnGridRowCellStyle;
	}

	/// <summary>
	/// Paints a row orange when its digital flag disagrees with its variable type: a digital signal
	/// with a defined type, or a non-digital one typed NGT_Undefined. A selected row in the focused
	/// view keeps the selection colours.
	/// </summary>
	private void OnGridRowCellStyle(object sender, RowCellStyleEventArgs e)
	{
		GridView gridView = sender as GridView;
		if (!gridView.IsRowSelected(e.RowHandle) || !gridView.IsFocusedView)
		{
			iocbmp signal = gridView.GetRow(e.RowHandle) as iocbmp;
			if (signal != null)
			{
				iocbao baseSignal = signal as iocbao;
				if ((baseSignal != null && baseSignal.Digital) != (signal.VariableType == NckDataType.NGT_Undefined))
				{
					e.Appearance.ForeColor = Color.Orange;
				}
			}
		}
	}

	/// <summary>
	/// Only a browser that already exists and is visible follows focus; the field is tested
	/// directly, so no browser is created here.
	/// </summary>
	protected void OnGridFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
	{
		GridView gridView = sender as GridView;
		if (gridView == null)
		{
			return;
		}
		iocbmp signal = gridView.GetRow(e.FocusedRowHandle) as iocbmp;
		if (signal == null)
		{
			return;
		}
		if (this.symbolBrowser != null && this.symbolBrowser.Visible && signal != null)
		{
			this.SymbolBrowser.LoadSignal(signal);
			this.SymbolBrowser.Activate();
		}
	}

	/// <summary>
	/// Leaving the connection tab commits through iosb and redraws iomcx. Entering the diagnostics
	/// tab calls ioml. An open browser is switched to analog or digital mode to match the newly
	/// selected signal tab.
	/// </summary>
	private void OnTabSelectionChanged(TabControl tabControl, TabPage tabPageOld, TabPage tabPageNew)
	{
		if (this.iomcz == null || this.loadingModule)
		{
			return;
		}
		if (tabPageNew == this.diagnosticsTab)
		{
			this.ioml();
		}
		if (tabPageOld == this.connectionTab)
		{
			if (this.connectionEditor != null)
			{
				this.connectionEditor.iosb();
			}
			this.iomcx.Refresh();
		}
		if (tabPageNew == this.iomdc && this.digitalGridDirty)
		{
			this.iomde.iomby();
			this.digitalGridDirty = false;
		}
		if (this.symbolBrowser != null && this.symbolBrowser.Visible)
		{
			if (this.iomdb.Selected)
			{
				this.SymbolBrowser.DataTypeMode = DataTypeMode.Analog;
			}
			else if (this.iomdc.Selected)
			{
				this.SymbolBrowser.DataTypeMode = DataTypeMode.Digital;
			}
		}
	}

	/// <summary>
	/// Compares titles rather than page references, so any page titled like iomdb or iomdc is
	/// reported as that tab.
	/// </summary>
	internal SinumerikModuleControl.SignalTab GetSelectedSignalTab()
	{
		TabPage selectedTab = this.iomcv.SelectedTab;
		if (selectedTab.Title == this.iomdb.Title)
		{
			return SinumerikModuleControl.SignalTab.Analog;
		}
		if (selectedTab.Title == this.iomdc.Title)
		{
			return SinumerikModuleControl.SignalTab.Digital;
		}
		return SinumerikModuleControl.SignalTab.Other;
	}

	/// <summary>
	/// For an iocbmp signal, the switch clears TemplateName when the edited address part differs
	/// from iomg. Unless iomd is set, Active is then recomputed and a flip triggers
	/// UpdateDynamicAddressing. An "Active" change that switched the signal off, or one whose DDE
	/// data type is already checked, returns before the recomputation.
	/// </summary>
	protected void OnSignalPropertyChanged(object sender, iomcd e)
	{
		SinumerikModuleControl.PropertyChangeContext context = default(SinumerikModuleControl.PropertyChangeContext);
		context.Args = e;
		// Raised during iomax, so loading neither clears templates nor changes activation.
		if (this.suppressSignalEvents)
		{
			return;
		}
		iocbao changedSignal = context.Args.ioma;
		context.Signal = (changedSignal as iocbmp);
		if (context.Signal != null)
		{
			switch (context.Args.iomb)
			{
			case "Area":
				SinumerikModuleControl.ClearTemplateIfChanged(context.Signal.Area, ref context);
				break;
			case "Column":
				SinumerikModuleControl.ClearTemplateIfChanged(context.Signal.Column, ref context);
				break;
			case "Module":
				SinumerikModuleControl.ClearTemplateIfChanged(context.Signal.Module, ref context);
				break;
			case "Row":
				SinumerikModuleControl.ClearTemplateIfChanged(context.Signal.Row, ref context);
				break;
			case "RowSource":
			case "ColumnSource":
				SinumerikModuleControl.ClearTemplateIfChanged(context.Signal.Row, ref context);
				break;
			case "Active":
				this.UpdateDynamicAddressing(this.iomcz as iocbmv);
				break;
			}
			if (context.Args.iomb == "Active")
			{
				if (!context.Args.ioma.Active || context.Signal.IsDdeDataTypeChecked)
				{
					return;
				}
			}
			if (context.Args.iomd)
			{
				return;
			}
			if (!(this.iomcz is iocbmv))
			{
				return;
			}
			bool flag = context.Args.ioma.Active;
			// Example: with a defined Area and iomc unequal to iomg, Active becomes true; with
			// AREA_Undefined it becomes false whatever the other values are.
			context.Args.ioma.Active = (context.Signal.Area != NckArea.AREA_Undefined && context.Args.iomc != context.Args.iomg);
			if (flag != context.Args.ioma.Active)
			{
				this.UpdateDynamicAddressing(this.iomcz as iocbmv);
			}
		}
		// A "Symbol" change raised with no signal by a z sender triggers iomr.
		if (context.Args.ioma == null && context.Args.iomb == "Symbol" && sender is z)
		{
			this.iomr();
		}
	}

	/// <summary>
	/// Creates the browser lazily and only when this control sits on a form, placing it 10 pixels
	/// right of and below that form, owned by iomjp.ape. Every call, including each read of
	/// SymbolBrowser, runs Initialize(this) again. Returns null while no browser exists and
	/// ParentForm is null.
	/// </summary>
	public virtual NckVariableEditForm GetSymbolBrowser()
	{
		if (this.symbolBrowser == null && this.ParentForm != null)
		{
			this.symbolBrowser = new NckVariableEditForm();
			Point location = this.ParentForm.Location;
			location.Offset(10, 10);
			this.symbolBrowser.Location = location;
			this.symbolBrowser.Disposed += this.OnSymbolBrowserDisposed;
			iomjp.ape.AddOwnedForm(this.symbolBrowser);
			this.symbolBrowser.SignalChanged += this.OnSymbolBrowserApplied;
		}
		if (this.symbolBrowser != null)
		{
			this.symbolBrowser.Initialize(this);
		}
		return this.symbolBrowser;
	}

	/// <summary>
	/// Drops the reference so the next access builds a new browser, gives focus back to the main
	/// form, and reapplies dynamic addressing for the module from GetConfigModule.
	/// </summary>
	private void OnSymbolBrowserDisposed(object sender, EventArgs e)
	{
		if (this.symbolBrowser != null)
		{
			iomjp mainForm = iomjp.ape;
			if (mainForm != null)
			{
				mainForm.RemoveOwnedForm(this.symbolBrowser);
			}
			this.symbolBrowser.Disposed -= this.OnSymbolBrowserDisposed;
			this.symbolBrowser = null;
			if (mainForm != null)
			{
				mainForm.Activate();
			}
			this.UpdateDynamicAddressing(this.GetConfigModule() as iocbmv);
		}
	}

	/// <summary>
	/// The SymbolBrowser getter goes through GetSymbolBrowser, so hiding can create and initialize
	/// a browser when none exists yet and ParentForm is set.
	/// </summary>
	private void HideSymbolBrowser()
	{
		if (this.SymbolBrowser != null)
		{
			this.SymbolBrowser.Hide();
		}
	}

	/// <summary>
	/// Offers the template lookup only for iocbmv modules and not when the click hit a column of a
	/// detail view. The single menu item is created once and added again to each new menu.
	/// </summary>
	protected void OnGridContextMenu(object sender, qualelia.Controls.GridContextMenuEventArgs e)
	{
		if (!(this.iomcz is iocbmv))
		{
			return;
		}
		if (e.HitInfo.Column != null && e.HitInfo.Column.View.IsDetailView)
		{
			return;
		}
		if (this.lookupTemplateItem == null)
		{
			this.lookupTemplateItem = new ToolStripMenuItem(iomf.ioma("LookupNckTemplate"), null, new EventHandler(this.OnLookupTemplateClick));
		}
		e.TopMenu.Items.Add(this.lookupTemplateItem);
	}

	protected void OnLookupTemplateClick(object sender, EventArgs e)
	{
		this.SymbolBrowser.Show();
	}

	/// <summary>
	/// A DynamicAddressing toggle calls iong and reconfigures the source editors. A ModuleNr change
	/// calls module.ioca and, under dynamic addressing, reconfigures for the new number and calls
	/// iomai. The base handler runs last in every case.
	/// </summary>
	protected override void iomae(object sender, PropertyValueChangedEventArgs e)
	{
		iocnp module = this.iomcx.SelectedObject as iocnp;
		if (module != null)
		{
			if (e.ChangedItem.PropertyDescriptor.Name == "DynamicAddressing")
			{
				this.iong();
				this.UpdateDynamicAddressing(module);
			}
			else if (e.ChangedItem.PropertyDescriptor.Name == "ModuleNr")
			{
				module.ioca();
				if (module.DynamicAddressing)
				{
					this.UpdateDynamicAddressing(module);
					this.iomai();
				}
			}
		}
		base.iomae(sender, e);
	}

	/// <summary>
	/// Under dynamic addressing ".Dynamic" is appended to the wt that the base filled in, so
	/// dynamic and static modules get different wt values.
	/// </summary>
	protected override void iomaz(iomcm settings, iocahb info, bool flag)
	{
		base.iomaz(settings, info, flag);
		iocnp module = this.iomcz as iocnp;
		if (module != null && module.DynamicAddressing)
		{
			settings.wt += ".Dynamic";
		}
	}

	public NckVariableEditForm SymbolBrowser
	{
		get
		{
			return this.GetSymbolBrowser();
		}
	}

	/// <summary>
	/// Connection edits call iong only for iocbmv modules and not during iomax.
	/// </summary>
	private void OnConnectionChanged(object sender, EventArgs e)
	{
		if (this.iomcz is iocbmv && !this.loadingModule)
		{
			this.iong();
		}
	}

	/// <summary>
	/// Adds no requests while the connection tab is selected. On the diagnostics tab the
	/// diagnostics control adds its own. The base adds requests only on the iomdb tab, so the iomdc
	/// tab also yields none.
	/// </summary>
	protected override void iomar(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int count)
	{
		if (this.connectionTab.Selected)
		{
			return;
		}
		if (this.diagnosticsTab.Selected)
		{
			this.diagnosticsControl.AddDiagnoseRequests(provider, requests, ref count);
			return;
		}
		if (this.iomdb.Selected)
		{
			base.iomar(provider, requests, ref count);
		}
	}

	/// <summary>
	/// Responses whose id is not iomdh are dropped; the rest follow the same tab routing as iomar.
	/// </summary>
	public override void iomac(string name, int requestId, object[] values)
	{
		if (requestId != this.iomdh)
		{
			return;
		}
		if (this.connectionTab.Selected)
		{
			return;
		}
		if (this.diagnosticsTab.Selected)
		{
			this.diagnosticsControl.UpdateDiagnose(values);
			return;
		}
		if (this.iomdb.Selected)
		{
			base.iomac(name, requestId, values);
		}
	}

	/// <summary>
	/// Clearing Signal before Show opens the browser with no signal loaded.
	/// </summary>
	private void OnSelectSymbolsClick(object sender, EventArgs e)
	{
		NckVariableEditForm browser = this.GetSymbolBrowser();
		browser.Signal = null;
		browser.Show();
	}

	/// <summary>
	/// Imports a .var file. Each variable of undefined type fills the next digital signal whose
	/// NameWithoutPrefix is blank or whose Area is undefined; any other variable fills the next
	/// such analog signal. When a grid runs out, the user is asked once whether to extend; on yes,
	/// one signal is appended per leftover variable through IVariableNrSignalsModule.
	/// </summary>
	private void OnOpenVarFileClick(object sender, EventArgs e)
	{
		// Arrays of all signals (iocahb.everything); each one is fetched again after its grid is
		// extended so the new signal is included.
		SinumerikModuleControl.SignalArrays signals = new SinumerikModuleControl.SignalArrays
		{
			Analog = this.iomcz.iocj(iocahb.everything, true),
			Digital = this.iomcz.iocl(iocahb.everything, true)
		};
		OpenFileDialog openFileDialog = new OpenFileDialog();
		try
		{
			openFileDialog.AddExtension = true;
			openFileDialog.CheckFileExists = true;
			openFileDialog.CheckPathExists = true;
			openFileDialog.DefaultExt = "var";
			openFileDialog.DereferenceLinks = true;
			openFileDialog.Filter = iocah.ioca("NcVarSelectorFiles") + " (*.var)|*.var";
			openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			openFileDialog.Title = iocah.ioca("SinumerikChooseVarFile");
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				using (Stream stream = openFileDialog.OpenFile())
				{
					using (StreamReader streamReader = new StreamReader(stream))
					{
						// Null entries from the parser are skipped.
						NckVariable[] array = (from x in NckVariable.ParseVarFile(streamReader)
						where x != null
						select x).ToArray<NckVariable>();
						SinumerikModuleControl.ImportState state = default(SinumerikModuleControl.ImportState);
						state.AnalogIndex = 0;
						state.DigitalIndex = 0;
						state.Asked = false;
						state.Extend = false;
						state.Assigned = false;
						// With both grids empty the question is asked before the loop, and
						// declining ends the import with nothing changed.
						if (signals.Analog.Length == 0 && signals.Digital.Length == 0)
						{
							SinumerikModuleControl.AskToExtendGrids(ref signals, ref state);
							if (!state.Extend)
							{
								return;
							}
						}
						foreach (NckVariable variable in array)
						{
							state.Assigned = false;
							if (variable.VariableType == NckDataType.NGT_Undefined)
							{
								// The index is not advanced on a match; the filled slot is checked
								// again for the next variable and is passed over only once it no
								// longer counts as empty.
								while (state.DigitalIndex < signals.Digital.Length)
								{
									iocnn digitalSignal = signals.Digital[state.DigitalIndex] as iocnn;
									if (string.IsNullOrWhiteSpace(digitalSignal.NameWithoutPrefix) || digitalSignal.Area == NckArea.AREA_Undefined)
									{
										digitalSignal.iogr(variable);
										digitalSignal.Active = true;
										state.Assigned = true;
										break;
									}
									state.DigitalIndex++;
								}
								SinumerikModuleControl.AskToExtendGrids(ref signals, ref state);
								if (!state.Assigned && state.Extend)
								{
									IVariableNrSignalsModule variableNrSignalsModule = this.iomcz as IVariableNrSignalsModule;
									if (variableNrSignalsModule != null)
									{
										variableNrSignalsModule.NrDigitalSignals++;
										signals.Digital = this.iomcz.iocl(iocahb.everything, true);
										// Example: with all 8 digital signals used, DigitalIndex
										// is 8; NrDigitalSignals becomes 9, the entry at index 8
										// of the fetched array takes the variable, and
										// DigitalIndex ends at 9.
										iocnn newDigitalSignal = signals.Digital[state.DigitalIndex++] as iocnn;
										newDigitalSignal.iogr(variable);
										newDigitalSignal.Active = true;
									}
								}
							}
							else
							{
								while (state.AnalogIndex < signals.Analog.Length)
								{
									iocnm analogSignal = signals.Analog[state.AnalogIndex] as iocnm;
									if (string.IsNullOrWhiteSpace(analogSignal.NameWithoutPrefix) || analogSignal.Area == NckArea.AREA_Undefined)
									{
										analogSignal.iogr(variable);
										analogSignal.Active = true;
										state.Assigned = true;
										break;
									}
									state.AnalogIndex++;
								}
								SinumerikModuleControl.AskToExtendGrids(ref signals, ref state);
								if (!state.Assigned && state.Extend)
								{
									IVariableNrSignalsModule variableNrSignalsModule2 = this.iomcz as IVariableNrSignalsModule;
									if (variableNrSignalsModule2 != null)
									{
										variableNrSignalsModule2.NrAnalogSignals++;
										signals.Analog = this.iomcz.iocj(iocahb.everything, true);
										iocnm newAnalogSignal = signals.Analog[state.AnalogIndex++] as iocnm;
										newAnalogSignal.iogr(variable);
										newAnalogSignal.Active = true;
									}
								}
							}
							// Without extension the loop stops once both grids are exhausted, and
							// the remaining variables are not imported.
							if (!state.Extend && state.AnalogIndex == signals.Analog.Length && state.DigitalIndex == signals.Digital.Length)
							{
								break;
							}
						}
						this.RefreshGrids();
					}
				}
			}
		}
		finally
		{
			if (openFileDialog != null)
			{
				((IDisposable)openFileDialog).Dispose();
			}
		}
	}

	/// <summary>
	/// Re-reads both grids through iombw, redraws the property grid and rebuilds the tabs through
	/// iomag.
	/// </summary>
	internal void RefreshGrids()
	{
		this.iomdd.iombw();
		this.iomde.iombw();
		this.iomcx.Refresh();
		this.iomag();
	}

	/// <summary>
	/// Places the add panel with its two links in the lower left of iomcw, above iomcx and iomcy in
	/// z-order, and wires the links to the .var import and to the symbol browser.
	/// </summary>
	private void InitializeComponent()
	{
		this.addPanel = new iomw();
		this.linkOpenVarFile = new LinkLabel();
		this.linkEditVariables = new LinkLabel();
		this.iomcv.SuspendLayout();
		this.iomcw.SuspendLayout();
		((ISupportInitialize)this.iomcy).BeginInit();
		this.iomdb.SuspendLayout();
		this.iomdc.SuspendLayout();
		this.addPanel.SuspendLayout();
		base.SuspendLayout();
		this.iomcv.Size = new Size(706, 585);
		this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
		this.iomcw.Controls.Add(this.addPanel);
		this.iomcw.Size = new Size(706, 561);
		this.iomcw.Controls.SetChildIndex(this.iomcx, 0);
		this.iomcw.Controls.SetChildIndex(this.iomcy, 0);
		this.iomcw.Controls.SetChildIndex(this.addPanel, 0);
		this.iomcx.Size = new Size(338, 513);
		this.addPanel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.addPanel.ioma = SystemColors.ControlDark;
		this.addPanel.Controls.Add(this.linkOpenVarFile);
		this.addPanel.Controls.Add(this.linkEditVariables);
		this.addPanel.Location = new Point(16, 526);
		this.addPanel.Name = "addPanel";
		this.addPanel.Size = new Size(338, 32);
		this.addPanel.TabIndex = 6;
		this.linkOpenVarFile.AutoSize = true;
		this.linkOpenVarFile.ImeMode = ImeMode.NoControl;
		this.linkOpenVarFile.LinkArea = new LinkArea(0, 30);
		this.linkOpenVarFile.LinkBehavior = LinkBehavior.AlwaysUnderline;
		this.linkOpenVarFile.Location = new Point(124, 8);
		this.linkOpenVarFile.Name = "linkOpenVarFile";
		this.linkOpenVarFile.Size = new Size(135, 17);
		this.linkOpenVarFile.TabIndex = 0;
		this.linkOpenVarFile.TabStop = true;
		this.linkOpenVarFile.Text = "Open NC-Var Selector file";
		this.linkOpenVarFile.UseCompatibleTextRendering = true;
		this.linkOpenVarFile.Click += this.OnOpenVarFileClick;
		this.linkEditVariables.AutoSize = true;
		this.linkEditVariables.ImeMode = ImeMode.NoControl;
		this.linkEditVariables.LinkArea = new LinkArea(0, 30);
		this.linkEditVariables.LinkBehavior = LinkBehavior.AlwaysUnderline;
		this.linkEditVariables.Location = new Point(5, 8);
		this.linkEditVariables.Name = "linkEditVariables";
		this.linkEditVariables.Size = new Size(82, 17);
		this.linkEditVariables.TabIndex = 0;
		this.linkEditVariables.TabStop = true;
		this.linkEditVariables.Text = "Select Symbols";
		this.linkEditVariables.UseCompatibleTextRendering = true;
		this.linkEditVariables.Click += this.OnSelectSymbolsClick;
		base.AutoScaleDimensions = new SizeF(6f, 13f);
		base.Name = "SinumerikModuleControl";
		base.Size = new Size(706, 585);
		this.iomcv.ResumeLayout(false);
		this.iomcw.ResumeLayout(false);
		this.iomcw.PerformLayout();
		((ISupportInitialize)this.iomcy).EndInit();
		this.iomdb.ResumeLayout(false);
		this.iomdc.ResumeLayout(false);
		this.addPanel.ResumeLayout(false);
		this.addPanel.PerformLayout();
		base.ResumeLayout(false);
	}

	/// <summary>
	/// Looks up the repository item named after GridEditType.Sinumerik. If it is a
	/// RepositoryItemSignalTreeGridEdit, its tree is bound to config in single-select,
	/// Sinumerik-filtered mode and becomes the editor of the RowSource and ColumnSource columns of
	/// the focused GridView; otherwise nothing changes.
	/// </summary>
	internal static void ConfigureSourceEditors(z grid, CIoConfig config)
	{
		qualelia.Client.Utility.Controls.Grid.RepositoryItemSignalTreeGridEdit sourceEditor = grid.GridControl.RepositoryItems[GridEditType.Sinumerik.ToString()] as qualelia.Client.Utility.Controls.Grid.RepositoryItemSignalTreeGridEdit;
		if (sourceEditor != null)
		{
			sourceEditor.SignalTree.Config = config;
			sourceEditor.SignalTree.MultiSelect = false;
			sourceEditor.SignalTree.Filter = SignalTreeFilter.Sinumerik;
			GridView gridView = grid.GridControl.FocusedView as GridView;
			if (gridView != null)
			{
				gridView.Columns["RowSource"].ColumnEdit = sourceEditor;
				gridView.Columns["ColumnSource"].ColumnEdit = sourceEditor;
			}
		}
	}

	/// <summary>
	/// Uses Equals, so boxed enum and number values compare by value; a value equal to iomg leaves
	/// TemplateName as it is.
	/// </summary>
	private static void ClearTemplateIfChanged(object value, ref SinumerikModuleControl.PropertyChangeContext context)
	{
		if (!value.Equals(context.Args.iomg))
		{
			context.Signal.TemplateName = string.Empty;
		}
	}

	/// <summary>
	/// After the browser applies a signal, the grids are refreshed, iomak runs for that signal and
	/// the analog or digital tab is selected by its Digital flag. IsAddMode is saved and restored
	/// around these calls, so it keeps its value.
	/// </summary>
	private void OnSymbolBrowserApplied(object sender, EventArgs e)
	{
		this.RefreshGrids();
		NckVariableEditForm browser = sender as NckVariableEditForm;
		if (browser != null)
		{
			iocbao signal = browser.Signal as iocbao;
			if (signal != null)
			{
				bool flag = browser.IsAddMode;
				this.iomak(signal);
				this.iomcv.SelectedTab = (signal.Digital ? this.iomdc : this.iomdb);
				browser.IsAddMode = flag;
			}
		}
	}

	/// <summary>
	/// Asks only when the current variable was not placed and either index has reached the end of
	/// its array, and at most once per import because of Asked.
	/// </summary>
	private static void AskToExtendGrids(ref SinumerikModuleControl.SignalArrays signals, ref SinumerikModuleControl.ImportState state)
	{
		if (!state.Assigned && (state.AnalogIndex == signals.Analog.Length || state.DigitalIndex == signals.Digital.Length) && !state.Asked)
		{
			state.Extend = (DialogResult.Yes == MessageBox.Show(iocah.ioca("SinumerikExtendSignalGrids"), iocah.ioca("SinumerikSignalGridFull"), MessageBoxButtons.YesNo, MessageBoxIcon.Question));
			state.Asked = true;
		}
	}

	private IContainer components;

	private TabPage connectionTab;

	private TabPage diagnosticsTab;

	private iomaco connectionControl;

	/// <summary>
	/// Refers to the same object as connectionControl once iomag has run; iosa, iosb and iosc are
	/// called through it.
	/// </summary>
	private iomacf connectionEditor;

	private readonly SinumerikDiagnoseControl diagnosticsControl;

	private iomw addPanel;

	private LinkLabel linkOpenVarFile;

	private LinkLabel linkEditVariables;

	private bool firstLoad;

	/// <summary>
	/// When set, the next iomax runs iomai once and clears it.
	/// </summary>
	private bool updatePending;

	private bool loadingModule;

	protected bool suppressSignalEvents;

	protected S7CPUType cpuType;

	/// <summary>
	/// Null until GetSymbolBrowser creates it, and null again after the browser is disposed.
	/// </summary>
	private NckVariableEditForm symbolBrowser;

	private ToolStripMenuItem lookupTemplateItem;

	/// <summary>
	/// When set, selecting the iomdc tab calls iomde.iomby once and clears it.
	/// </summary>
	private bool digitalGridDirty;

	internal enum SignalTab
	{
		Other,
		Analog,
		Digital
	}

	private struct PropertyChangeContext
	{
		public iomcd Args;

		public iocbmp Signal;
	}

	private struct SignalArrays
	{
		public iocbap[] Analog;

		public iocbao[] Digital;
	}

	/// <summary>
	/// Cursor and dialog state for one .var import; Extend holds the user's answer.
	/// </summary>
	private struct ImportState
	{
		public bool Assigned;

		public int AnalogIndex;

		public int DigitalIndex;

		public bool Asked;

		public bool Extend;
	}
}
