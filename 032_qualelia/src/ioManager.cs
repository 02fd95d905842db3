/*
 * A WinForms control, derived from iomjl and implementing iomaiu, for editing an EtherCAT module's
 * input and output address grids, which sit on the iomdb and iomdc tabs. The module's
 * UseSymbolBrowser flag decides how rows are filled: by symbols from a symbol browser (ioob), or
 * by entries from a telegram browser (ionj). Both browsers are created on first use, owned by
 * iomjp.ape, and set back to null when disposed. Both fill paths write the focused row, or the
 * first free row after a tab switch, then move focus on and wrap to the other grid.
 * EthercatSymbolGridEditor adds an ellipsis cell editor that opens the same symbol browser for the
 * focused row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using System.ComponentModel;
using System.Security.Permissions;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;

class EtherCATModuleControl : iomjl, iomaiu
{
	/// <summary>
	/// Panel at the bottom that holds the two link labels, which share one spot.
	/// </summary>
	iomw addPanel;

	LinkLabel linkEditSymbols;
	LinkLabel linkTelegramBrowser;
	System.ComponentModel.IContainer components;

	/// <summary>
	/// DefaultValueOnTimeout as it was when iomaz last built a command; iomax compares it with the
	/// module's current value to know when to call iong.
	/// </summary>
	bool defaultValueOnTimeoutShadow;
	/// <summary>
	/// Both browser windows stay null until eaf or eah first creates them, and are reset to null
	/// when disposed.
	/// </summary>
	iomhh symbolBrowser;
	iomait telegramBrowser;

	public EtherCATModuleControl()
	{
		InitializeComponent();

		// Both address grids share the same style and value-changing handlers, so the cell text
		// format and the Active rule apply to inputs and outputs alike.
		this.iomdd.iomk += new EventHandler<iomck>(EtherCATAddressGrid_RowCellStyle);
		this.iomdd.iomh += new iomcc(EtherCATAddressGrid_CellValueChanging);

		this.iomde.iomk += new EventHandler<iomck>(EtherCATAddressGrid_RowCellStyle);
		this.iomde.iomh += new iomcc(EtherCATAddressGrid_CellValueChanging);

		linkEditSymbols.Text = qualelia.Client.IOManagerResources.iomsh;
		// The designer sets a link area of 30 characters; this resets it to the resource text's
		// actual length so the whole text stays clickable.
		linkEditSymbols.LinkArea = new LinkArea(0, linkEditSymbols.Text.Length);

		linkTelegramBrowser.Text = qualelia.Client.IOManagerResources.iompx;
		linkTelegramBrowser.LinkArea = new LinkArea(0, linkTelegramBrowser.Text.Length);
		linkTelegramBrowser.Visible = false;
		// The telegram link takes the symbol link's place, since iomax shows only one of them at a
		// time.
		linkTelegramBrowser.Location = linkEditSymbols.Location;

	}

	#region Component Designer generated code

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		addPanel = new iomw();
		this.linkEditSymbols = new LinkLabel();
		this.linkTelegramBrowser = new LinkLabel();
		this.iomcv.SuspendLayout();
		this.iomcw.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.iomcy)).BeginInit();
		this.iomdb.SuspendLayout();
		this.iomdc.SuspendLayout();
		addPanel.SuspendLayout();
		this.SuspendLayout();
		this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
		this.iomcw.Controls.Add(addPanel);
		this.iomcw.Controls.SetChildIndex(addPanel, 0);
		this.iomcw.Controls.SetChildIndex(this.iomcx, 0);
		this.iomcw.Controls.SetChildIndex(this.iomcy, 0);
		this.iomcx.Size = new System.Drawing.Size(338, 461);
		// 
		// addPanel
		// 
		addPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		addPanel.ioma = SystemColors.ControlDark;
		addPanel.Controls.Add(this.linkTelegramBrowser);
		addPanel.Controls.Add(this.linkEditSymbols);
		addPanel.Location = new System.Drawing.Point(16, 472);
		addPanel.Name = "addPanel";
		addPanel.Size = new System.Drawing.Size(338, 32);
		addPanel.TabIndex = 6;
		// 
		// linkEditSymbols
		// 
		this.linkEditSymbols.AutoSize = true;
		this.linkEditSymbols.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.linkEditSymbols.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
		this.linkEditSymbols.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
		this.linkEditSymbols.Location = new System.Drawing.Point(3, 8);
		this.linkEditSymbols.Name = "linkEditSymbols";
		this.linkEditSymbols.Size = new System.Drawing.Size(80, 17);
		this.linkEditSymbols.TabIndex = 0;
		this.linkEditSymbols.TabStop = true;
		this.linkEditSymbols.Text = "Select symbols";
		this.linkEditSymbols.UseCompatibleTextRendering = true;
		this.linkEditSymbols.Click += new System.EventHandler(this.linkEditSymbols_Click);
		// 
		// linkTelegramBrowser
		// 
		this.linkTelegramBrowser.AutoSize = true;
		this.linkTelegramBrowser.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.linkTelegramBrowser.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
		this.linkTelegramBrowser.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
		this.linkTelegramBrowser.Location = new System.Drawing.Point(161, 8);
		this.linkTelegramBrowser.Name = "linkTelegramBrowser";
		this.linkTelegramBrowser.Size = new System.Drawing.Size(95, 17);
		this.linkTelegramBrowser.TabIndex = 1;
		this.linkTelegramBrowser.TabStop = true;
		this.linkTelegramBrowser.Text = "Browse EtherCAT";
		this.linkTelegramBrowser.UseCompatibleTextRendering = true;
		this.linkTelegramBrowser.Click += new System.EventHandler(this.linkTelegramBrowser_Click);
		// 
		// EtherCATModuleControl
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.Name = "EtherCATModuleControl";
		this.iomcv.ResumeLayout(false);
		this.iomcw.ResumeLayout(false);
		this.iomcw.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.iomcy)).EndInit();
		this.iomdb.ResumeLayout(false);
		this.iomdc.ResumeLayout(false);
		addPanel.ResumeLayout(false);
		addPanel.PerformLayout();
		this.ResumeLayout(false);

	}

	#endregion

	/// <summary>
	/// The symbol link is enabled only when the module uses the symbol browser and is not
	/// read-only; iomcz must be an ioctw here.
	/// </summary>
	protected override void ionk() 
	{
		base.ionk();
		ioctw mod = this.iomcz as ioctw;
		this.linkEditSymbols.Enabled = mod.UseSymbolBrowser && !this.iomcz.IsReadOnly;
	}

	/// <summary>
	/// Runs only while the telegram browser exists; the browser fills the request list and may
	/// change the 500 ms interval via ref. The transfer id returned by SetRequests is kept in iomdh
	/// so iomac can match replies.
	/// </summary>
	public override void ionl(qualelia.IDiagnoseProvider digConnector)
	{
		if (this.telegramBrowser != null)
		{
			List<qualelia.DiagnoseRequest> telBrowserRequests = new List<qualelia.DiagnoseRequest>();
			int telBrowserRequestsIntervalMs = 500;

			this.telegramBrowser.ioma(digConnector, telBrowserRequests, ref telBrowserRequestsIntervalMs);
			if (telBrowserRequests.Count > 0)
				this.iomdh = digConnector.SetRequests(telBrowserRequests.ToArray(), telBrowserRequestsIntervalMs);
		}
	}

	public override void iomac(string ioObjectId, int transferId, object[] diagData)
	{
		// Replies from any other transfer are ignored.
		if (this.iomdh != transferId)
			return;

		if (this.telegramBrowser != null)
			this.telegramBrowser.ioma(diagData);
	}

	/// <summary>
	/// True while base.iomax refreshes the grids, so the cell-changing handler does not mark rows
	/// Active for values set by the refresh itself.
	/// </summary>
	bool updatingView = false;
	public override void iomax(object sender, object e)
	{
		updatingView = true;
		base.iomax(sender, e);
		updatingView = false;
		// Settings are reloaded without forcing, and the view is rebuilt through iong only if the
		// timeout default differs from the one recorded in iomaz.
		ReloadSettings(false);

		ioctw module = this.iomcz as ioctw;
		if (module.ioed.DefaultValueOnTimeout != this.defaultValueOnTimeoutShadow)
		{
			iong();
		}

		this.linkEditSymbols.Visible = module.UseSymbolBrowser;
		this.linkTelegramBrowser.Visible = !module.UseSymbolBrowser;
	}

	public override void iomay()
	{
		// The browsers are hidden, not disposed, so they can be shown again with their state
		// intact.
		HideSymbolBrowser();
		HideTelegramBrowser();
		base.iomay();
	}

	/// <summary>
	/// Returns false here; when an override returns true, ioob sends every symbol to the iomde grid
	/// and the cell editor uses Auto data type mode.
	/// </summary>
	public virtual bool iomm
	{
		get { return false; }
	}

	#region EtherCAT editor

	/// <summary>
	/// If eag finds no settings, the symbol-creator dialog opens first. The browser is then created
	/// once, placed 10 pixels right of and below the parent form, and owned by iomjp.ape. It is
	/// created even if that dialog is cancelled.
	/// </summary>
	public iomhh eaf()
	{
		if (eag() == null)
		{
			ioma(iomjp.ape);
		}

		if (symbolBrowser == null)
		{
			symbolBrowser = new iomhh(this);

			Point pt = ParentForm.Location;
			pt.Offset(10, 10);
			symbolBrowser.Location = pt;

			symbolBrowser.Disposed += new EventHandler(symbolBrowser_Disposed);

			iomjp.ape.AddOwnedForm(symbolBrowser);
		}
		return symbolBrowser;
	}

	/// <summary>
	/// Returns null when iomcz is not an ioctw; otherwise looks up the settings for the module's
	/// ioca through iomhd.ioma.
	/// </summary>
	public iocud eag()
	{
		ioctw module = this.iomcz as ioctw;
		if (module != null)
		{
			return iomhd.ioma.ioca(module.ioca);
		}
		return null;
	}

	/// <summary>
	/// Disposing the browser makes the next eaf call build a new one against current settings; iong
	/// then rebuilds the control.
	/// </summary>
	public void iomb()
	{
		if (symbolBrowser != null)
		{
			symbolBrowser.Dispose();
			symbolBrowser = null;
		}

		iong();
	}

	/// <summary>
	/// Runs however the browser was disposed. It detaches the browser from its owner and clears the
	/// field, so a second call does nothing. It then reactivates the main form.
	/// </summary>
	void symbolBrowser_Disposed(object sender, EventArgs e)
	{
		if (symbolBrowser != null)
		{
			iomjp form = iomjp.ape;
			if (form != null)
				form.RemoveOwnedForm(symbolBrowser);

			symbolBrowser.Disposed -= new EventHandler(symbolBrowser_Disposed);
			symbolBrowser = null;

			if (form != null)
				form.Activate();
		}
	}

	private void HideSymbolBrowser()
	{
		if (symbolBrowser != null)
		{
			symbolBrowser.Hide();
		}
	}


	/// <summary>
	/// Selects the tab and row chosen by ionh, then opens the browser in digital mode with the last
	/// filled symbol preset as its starting point.
	/// </summary>
	private void linkEditSymbols_Click(object sender, EventArgs e)
	{
		int selectRowHandle;
		bool inputs;
		string symbol;
		selectRowHandle = ionh(out inputs, out symbol);
		if (inputs)
		{
			iomdb.Selected = true;
			this.iomdd.iomb.FocusedRowHandle = selectRowHandle;
		}
		else
		{
			iomdc.Selected = true;
			this.iomde.iomb.FocusedRowHandle = selectRowHandle;
		}
		iomhh grid = eaf();

		grid.digital = true;
		grid.analog = qualelia.Client.IoManager.DataTypeMode.Auto;
		grid.selectedSymbol = symbol;
		grid.Show();
		grid.Activate();
	}

	// Bestimme im AddresssGrid die zu bearbeitende Zeile
	protected virtual int ionh(out bool inputs, out string symbol)
	{
		symbol = "";
		inputs = true;
		int selectRowHandle = -1;

		// try first input signals
		iocbah[] addrsIn = this.iomcz.iocj(iocahb.Input, true) as iocbah[];
		symbol = (addrsIn.Length != 0) ? addrsIn[0].Symbol : "";
		for (int row = 0; row != addrsIn.Length; row++)
		{
			if (addrsIn[row].Symbol == "")
			{
				selectRowHandle = row;
				break;
			}
			symbol = addrsIn[row].Symbol;
		}
		
		// then output signals
		if (selectRowHandle < 0)
		{
			inputs = false;
			iocbah[] addrsOut = this.iomcz.iocl(iocahb.Input, true) as iocbah[];
			symbol = (addrsOut.Length != 0) ? addrsOut[0].Symbol : "";
			for (int row = 0; row != addrsOut.Length; row++)
			{
				if (addrsOut[row].Symbol == "")
				{
					selectRowHandle = row;
					break;
				}
				symbol = addrsOut[row].Symbol;
			}
		}

		if (selectRowHandle < 0)
		{
			selectRowHandle = 0;
			inputs = true;
		}
		return selectRowHandle;
	}
	
	public virtual qualelia.IoConfiguration.ModuleType iooa()
	{
		return this.iomcz.iojn;
	}

	/// <summary>
	/// Writes a symbol node into a grid row. Nodes with ioca set, or all nodes when iomm is true,
	/// go to the iomde grid; the rest go to iomdd. The result is false if no free row exists or the
	/// row is not an iocty.
	/// </summary>
	public virtual bool ioob(iocuj _node, bool isDigibit)
	{
		GridView grid = null;

		bool tabChanged = false;
		if (_node.ioca || iomm)
		{
			if (!this.iomdc.Selected)
			{
				this.iomcv.SelectedTab = this.iomdc;
				tabChanged = true;
			}
			grid = this.iomde.iomb;
		}
		else
		{
			if (!this.iomdb.Selected)
			{
				this.iomcv.SelectedTab = this.iomdb;
				tabChanged = true;
			}
			grid = this.iomdd.iomb;
		}

		int row = grid.FocusedRowHandle;

		// After a tab switch the focused row belongs to the previous context, so the first row
		// with a null or empty Symbol is used instead.
		if (tabChanged)
		{
			// search first empty row
			bool found = false;
			GridColumn symbolColumn = grid.Columns["Symbol"];
			for (int i = 0; i < grid.DataRowCount; i++)
			{
				object val = grid.GetRowCellValue(i, symbolColumn);
				if ((val == null) || (val.ToString() == ""))
				{
					row = i;
					grid.FocusedRowHandle = row;
					found = true;
					break;
				}
			}
			if (!found)
			{
				MessageBox.Show(this.ParentForm, iomf.ioma("NoMoreFreeSignals"), this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		// A negative handle, meaning no focused row, falls back to the first row.
		if (row < 0)
		{
			row = 0;
			grid.FocusedRowHandle = row;
		}

		iocty ethercat = grid.GetRow(row) as iocty;
		if (ethercat == null)
			return false;

		ethercat.SetSymbol(_node, true, isDigibit);
		// The symbol produced by SetSymbol is written back through the view so the displayed cell
		// matches the object.
		grid.SetRowCellValue(row, grid.Columns["Symbol"], ethercat.Symbol);

		row++;

		// Wraps at the end. For example, writing the last row of an 8-row grid gives row 8, which
		// equals DataRowCount, so focus moves to row 0 of the other grid.
		if (row == grid.DataRowCount)
		{
			if (this.iomdc.Selected)
			{
				grid = this.iomdd.iomb;
				this.iomdb.Selected = true;
			}
			else
			{
				grid = this.iomde.iomb;
				this.iomdc.Selected = true;
			}

			grid.FocusedRowHandle = -1;
			row = 0;
		}

		grid.FocusedRowHandle = row;

		return true;
	}
	#endregion

	/// <summary>
	/// Edits the module's ioca in EthercatSymbolCreator. On OK the settings are force-reloaded. If
	/// a SourcePath was set or cleared, iomb discards the browser and rebuilds. The dialog is
	/// disposed whatever the result.
	/// </summary>
	internal void ioma(IWin32Window owner)
	{
		ioctw mod = this.iomcz as ioctw;
		bool oldSourceFile = !String.IsNullOrEmpty(mod.ioca.SourcePath);

		qualelia.Client.EthercatSymbolCreator dialog = new qualelia.Client.EthercatSymbolCreator(mod.ioca);
		if (dialog.ShowDialog(owner) == DialogResult.OK)
		{
			ReloadSettings(true);

			if (!String.IsNullOrEmpty(mod.ioca.SourcePath) != oldSourceFile)
				iomb();
		}
		dialog.Dispose();
	}

	private void editSourceSettings_Click(object sender, EventArgs e)
	{
		this.ioma(iomjp.ape);
	}

	/// <summary>
	/// ioib reports whether the settings changed. The open browser is refreshed through iomc when
	/// they changed, or when its iomb no longer matches the current ConfigName.
	/// </summary>
	private void ReloadSettings(bool forceReload)
	{
		ioctw mod = this.iomcz as ioctw;
		iocud modbusSettings = iomhd.ioma.ioca(mod.ioca);
		if (modbusSettings != null)
		{
			bool changedSettings = modbusSettings.ioib(forceReload);
			if (this.symbolBrowser != null)
			{
				if ((changedSettings) || (this.symbolBrowser.iomb != modbusSettings.iocl.ConfigName))
				{
					this.symbolBrowser.iomc();
				}
			}
		}
	}


	/// <summary>
	/// Reacts only to UseSymbolBrowser changes. It swaps the visible link, rebuilds through iong,
	/// and enables the symbol link without the read-only check used in ionk.
	/// </summary>
	protected override void iomae(object sender, PropertyValueChangedEventArgs e)
	{
		if (e.ChangedItem.PropertyDescriptor.Name == "UseSymbolBrowser")
		{
			ioctw module = this.iomcz as ioctw;
			this.linkEditSymbols.Enabled = module.UseSymbolBrowser;
			iong();
			this.linkEditSymbols.Visible = module.UseSymbolBrowser;
			this.linkTelegramBrowser.Visible = !module.UseSymbolBrowser;
		}
		base.iomae(sender, e);
	}

	#region iomaiu Members
	public string iomq
	{
		get
		{
			ioctw module = this.iomcz as ioctw;
			// Empty string when iomcz is not an ioctw.
			return module?.ioed.ParentIpAddress ?? "";
		}
	}

	public bool iomr
	{
		get { return true; }
	}

	public qualelia.IoConfiguration.ByteOrderEnum ioms
	{
		get
		{
			ioctw module = this.iomcz as ioctw;
			return module?.ByteOrder ?? default(qualelia.IoConfiguration.ByteOrderEnum);
		}
		// Without a module the setter does nothing; otherwise base.iomr runs after the new order
		// is stored.
		set
		{
			ioctw module = this.iomcz as ioctw;
			if (module != null)
			{
				module.ByteOrder = value;
				base.iomr();
			}
		}
	}

	public void iooc()
	{
		ioml();
	}
	#endregion

	#region EtherCAT Telegram Browser

	/// <summary>
	/// Same lazy creation, placement and ownership as eaf, but with no settings check.
	/// </summary>
	public iomait eah()
	{
		if (telegramBrowser == null)
		{
			telegramBrowser = new iomait(this);

			Point pt = ParentForm.Location;
			pt.Offset(10, 10);
			telegramBrowser.Location = pt;

			telegramBrowser.Disposed += new EventHandler(telegramBrowser_Disposed);

			iomjp.ape.AddOwnedForm(telegramBrowser);
		}
		return telegramBrowser;
	}

	public void iomd()
	{
		if (telegramBrowser != null)
		{
			telegramBrowser.Dispose();
			telegramBrowser = null;
		}
	}

	void telegramBrowser_Disposed(object sender, EventArgs e)
	{
		if (telegramBrowser != null)
		{
			iomjp form = iomjp.ape;
			if (form != null)
				form.RemoveOwnedForm(telegramBrowser);

			telegramBrowser.Disposed -= new EventHandler(telegramBrowser_Disposed);
			telegramBrowser = null;

			if (form != null)
				form.Activate();
		}
	}

	private void HideTelegramBrowser()
	{
		if (telegramBrowser != null)
		{
			telegramBrowser.Hide();
		}
	}

	private void linkTelegramBrowser_Click(object sender, EventArgs e)
	{
		this.ioni();
	}

	/// <summary>
	/// Picks the first inactive input row, or else the first inactive output row, and focuses it
	/// before showing the telegram browser. If every row is active, it falls back to input row 0.
	/// </summary>
	protected virtual void ioni()
	{
		int selectRowHandle = -1;

		bool isInputAddress = true;

		ioctz[] addrsIn = this.iomcz.iocj(iocahb.Input, true) as ioctz[];
		for (int row = 0; row != addrsIn.Length; row++)
		{
			if (! addrsIn[row].Active)
			{
				selectRowHandle = row;
				break;
			}
		}

		// then output signals
		if (selectRowHandle < 0)
		{
			isInputAddress = false;
			iocua[] addrsOut = this.iomcz.iocl(iocahb.Input, true) as iocua[];
			for (int row = 0; row != addrsOut.Length; row++)
			{
				if (!addrsOut[row].Active)
				{
					selectRowHandle = row;
					break;
				}
			}
		}

		if (selectRowHandle < 0)
		{
			selectRowHandle = 0;
			isInputAddress = true;
		}

		if (isInputAddress)
		{
			iomdb.Selected = true;
			this.iomdd.iomb.FocusedRowHandle = selectRowHandle;
		}
		else
		{
			iomdc.Selected = true;
			this.iomde.iomb.FocusedRowHandle = selectRowHandle;
		}
		iomait grid = eah();
		grid.Show();
		grid.Activate();
	}
	#endregion

	/// <summary>
	/// Puts a telegram entry into a row. Entries with the default data type are single bits and go
	/// to the iomde grid as iocua rows; all others go to iomdd as ioctz rows. The result is false
	/// on a byte-order mismatch, when no row is free, or when the row has the wrong type.
	/// </summary>
	public virtual bool ionj(iomaiw telegramEntry) {
		ioctw modbusModule = this.iomcz as ioctw;

		// check byte order
		if (telegramEntry.iome != default(qualelia.DataType) && qualelia.DataTypeExt.GetSize(telegramEntry.iome) > 1 && telegramEntry.iomf != modbusModule.ByteOrder)
		{
			// The default enum value maps to the iomafj text and any other value to iombz, for the
			// expected and the selected order alike.
			String expectedByteOrder = (modbusModule.ByteOrder == default(qualelia.IoConfiguration.ByteOrderEnum)) ? qualelia.Client.IOManagerResources.iomafj : qualelia.Client.IOManagerResources.iombz;
			String selectedByteOrder = (telegramEntry.iomf == default(qualelia.IoConfiguration.ByteOrderEnum)) ? qualelia.Client.IOManagerResources.iomafj : qualelia.Client.IOManagerResources.iombz;

			MessageBox.Show(this, string.Format(qualelia.Client.IOManagerResources.iompy, selectedByteOrder, expectedByteOrder), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

		GridView grid = null;

		bool tabChanged = false;
		bool isDigibit = telegramEntry.iome == default(qualelia.DataType);
		if (isDigibit)
		{
			if (!this.iomdc.Selected)
			{
				this.iomcv.SelectedTab = this.iomdc;
				tabChanged = true;
			}
			grid = this.iomde.iomb;
		}
		else
		{
			if (!this.iomdb.Selected)
			{
				this.iomcv.SelectedTab = this.iomdb;
				tabChanged = true;
			}
			grid = this.iomdd.iomb;
		}

		int row = grid.FocusedRowHandle;

		if (tabChanged)
		{
			// search first inactive row
			bool found = false;
			GridColumn activeColumn = grid.Columns["Active"];
			for (int i = 0; i < grid.DataRowCount; i++)
			{
				// Each Active cell must hold a non-null bool, since it is unboxed directly.
				bool activeState = (bool)grid.GetRowCellValue(i, activeColumn);
				if (activeState == false)
				{
					row = i;
					grid.FocusedRowHandle = row;
					found = true;
					break;
				}
			}
			if (!found)
			{
				MessageBox.Show(this.ParentForm, iomf.ioma("NoMoreFreeSignals"), this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		if (row < 0)
		{
			row = 0;
			grid.FocusedRowHandle = row;
		}

		if (isDigibit)
		{
			iocua addr = grid.GetRow(row) as iocua;
			if (addr == null)
				return false;
			addr.iocb = telegramEntry.csu;
			addr.LogicalAddress = telegramEntry.iomc;
			addr.BitNr = telegramEntry.iomd;
			// ioca is set only when the entry's iomb equals iocsp.ioca.
			addr.ioca = telegramEntry.iomb == iocsp.ioca;
			addr.Active = true;
		}
		else
		{
			ioctz addr = grid.GetRow(row) as ioctz;
			if (addr == null)
				return false;
			addr.iocc = telegramEntry.csu;
			addr.LogicalAddress = telegramEntry.iomc;
			addr.iogt = telegramEntry.iome;
			addr.ioca = telegramEntry.iomb == iocsp.ioca;
			addr.Active = true;
		}

		// The fields were set on the object, not through the view, so the row is redrawn
		// explicitly.
		grid.RefreshRow(row);

		row++;

		if (row == grid.DataRowCount)
		{
			if (this.iomdc.Selected)
			{
				grid = this.iomdd.iomb;
				this.iomdb.Selected = true;
			}
			else
			{
				grid = this.iomde.iomb;
				this.iomdc.Selected = true;
			}

			grid.FocusedRowHandle = -1;
			row = 0;
		}

		grid.FocusedRowHandle = row;

		return true;
	}

	/// <summary>
	/// For rows with a symbol, puts a second line with address details under the symbol in e.ioma.
	/// For example, an iocua at logical address 26, bit 3, gets "0x0000001A.3 BOOL"; ioctz rows end
	/// with their raw data type instead.
	/// </summary>
	private void EtherCATAddressGrid_RowCellStyle(object sender, iomck e)
	{
		GridView grid = sender as GridView;

		if (e.iomb.FieldName == "Symbol")
		{
			iocbah etherCATAddress = grid.GetRow(e.wr) as iocbah;

			if (etherCATAddress != null)
				if (etherCATAddress.Symbol != string.Empty)
				{
					if (etherCATAddress is ioctz)
					{
						ioctz ethercat = (ioctz)etherCATAddress;
						e.ioma = string.Format("{0}\r\n{1} {2} 0x{3} {4}", etherCATAddress.Symbol, ethercat.AddressTypeString, ethercat.DirectionAsString, ethercat.LogicalAddress.ToString("X8"), ethercat.RawDataTypeString);
					}
					else if (etherCATAddress is iocua)
					{
						iocua ethercat = (iocua)etherCATAddress;
						e.ioma = string.Format("{0}\r\n{1} {2} 0x{3}.{4} BOOL", etherCATAddress.Symbol, ethercat.AddressTypeString, ethercat.DirectionAsString, ethercat.LogicalAddress.ToString("X8"), ethercat.BitNr.ToString());
					}
				}
		}
	}

	/// <summary>
	/// Adds suffixes to the command name built by the base class: ".Symbolic" when a SourcePath is
	/// set, then ".WithDefault" or ".WithoutDefault". For example "X" becomes
	/// "X.Symbolic.WithDefault".
	/// </summary>
	protected override void iomaz(iomcm cmd, iocahb direction, bool forK5)
	{
		base.iomaz(cmd, direction, forK5);

		ioctw module = this.iomcz as ioctw;

		if(!string.IsNullOrEmpty(module.ioca.SourcePath))
		{
			cmd.wt += ".Symbolic";
		}

		// Recorded here so iomax can tell whether the current command still matches the module.
		defaultValueOnTimeoutShadow = module.ioed.DefaultValueOnTimeout;
		if (defaultValueOnTimeoutShadow)
		{
			cmd.wt += ".WithDefault";
		}
		else
		{
			cmd.wt += ".WithoutDefault";
		}
	}

	/// <summary>
	/// Keeps the row's Active flag in step with user edits; it skips edits while updatingView is
	/// set or when e.iomd is true.
	/// </summary>
	private void EtherCATAddressGrid_CellValueChanging(object sender, iomcd e)
	{
		if (updatingView)
			return;

		if (e.iomd)
			return;

		ioctw module = this.iomcz as ioctw;
		if (module == null)
			return;
		
		if (module.UseSymbolBrowser)
		{
			if (e.iomb == "Symbol")
			{
				// In symbol mode a row is active exactly when its new Symbol value is a non-empty
				// string.
				e.ioma.Active = !string.IsNullOrEmpty(e.iomc as string);
			}
		}
		else
		{
			// In telegram mode, editing any of the four address columns activates the row.
			if (e.iomb == "AddressTypeString" || e.iomb == "DirectionAsString" || e.iomb == "LogicalAddress" || e.iomb == "RawDataTypeString")
			{
				e.ioma.Active = true;
			}
		}
		
	}

}

/// <summary>
/// Wraps a DevExpress button-edit repository item with a single ellipsis button that opens the
/// symbol browser for the focused row of iomb.iomb; iomb must be assigned before the first click.
/// </summary>
class EthercatSymbolGridEditor
{
    protected RepositoryItemButtonEdit repositoryItem;
    public z iomb;

    public RepositoryItemButtonEdit ioma
    {
        get { return repositoryItem; }
    }

    public EthercatSymbolGridEditor()
    {
        repositoryItem = new RepositoryItemButtonEdit();
        repositoryItem.Name = "EthercatSymbolGridEditor";
        repositoryItem.Buttons.Clear();
        repositoryItem.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
        repositoryItem.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.iood);
    }

    /// <summary>
    /// The control is found three Parent levels above iomb; if it is not there, or the focused row
    /// is not an iocty, nothing happens. Data type mode is Auto when iomm is true, Analog when
    /// iomb.ioma is true, and Digital otherwise.
    /// </summary>
    protected virtual void iood(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
        DevExpress.XtraEditors.ButtonEdit editor = sender as DevExpress.XtraEditors.ButtonEdit;
        DevExpress.XtraGrid.Views.Grid.GridView grid = this.iomb.iomb;

        try
        {
            EtherCATModuleControl mod = (this.iomb.Parent.Parent.Parent) as EtherCATModuleControl;
            if (mod == null)
                return;

            iocty ethercat = grid.GetRow(grid.FocusedRowHandle) as iocty;
            if (ethercat == null)
                return;

            iomhh dialog = mod.eaf();
            if (dialog != null)
            {
                dialog.digital = false;

                if (mod.iomm)
                {
                    dialog.analog = qualelia.Client.IoManager.DataTypeMode.Auto;
                }
                else if (iomb.ioma)
                {
                    dialog.analog = qualelia.Client.IoManager.DataTypeMode.Analog;
                }
                else
                {
                    dialog.analog = qualelia.Client.IoManager.DataTypeMode.Digital;
                }

                string text = editor.Text;
                // An empty cell borrows the symbol of the row above as a starting point, e.g.
                // focused row 3 uses row 2's symbol; row 0 has nothing to borrow.
                if (text == "")
                {
                    int row = grid.FocusedRowHandle - 1;
                    if (row >= 0)
                    {
                        iocbah prevRow = grid.GetRow(row) as iocbah;
                        if (prevRow != null && prevRow.Symbol != "")
                            text = prevRow.Symbol;
                    }
                }

                dialog.selectedSymbol = text;
                // On OK the symbol goes into both the editor and the row object, and CloseEditor
                // ends editing of the cell.
                if (dialog.ShowDialog(iomb) == DialogResult.OK)
                {
                    editor.EditValue = dialog.selectedSymbol;
                    editor.SelectAll();
                    ethercat.SetSymbol(dialog.selectedSymbol, true, dialog.iomb);
                    grid.CloseEditor();
                }
            }
        }
        catch (Exception)
        {
        }
    }
}
