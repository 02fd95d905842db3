/*
 * Provides the editing control for an MMS I/O module. It adds a connection tab and a diagnostics
 * tab around the tab pages that come from the base control. It keeps one symbol browser window,
 * created on first use, and fills the symbol cells of the two signal grids. The "Select symbols"
 * link finds the first signal with an empty symbol, focuses its row and opens the browser in
 * multi-select mode. AssignSymbol writes a symbol into the focused row and moves the focus to the
 * next row, adding signals in blocks of 16 when the grid has no empty row left. Diagnostic
 * requests and replies go to whichever of the connection or diagnostics tab is selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using jallaNex;

internal class MmsModuleControl : iomjl
{
	private IContainer components = null;

	protected Crownwood.DotNetMagic.Controls.TabPage connectionTabPage = null;

	protected Crownwood.DotNetMagic.Controls.TabPage diagnosticsTabPage = null;

	private iomw addPanel;

	protected LinkLabel linkEditSymbols;

	protected iomanx connectionControl;

	protected iomanz diagnosticsControl;

	/// <summary>
	/// Set only after InitializeComponent has run; ionl ignores calls that come in while this is
	/// false.
	/// </summary>
	protected bool initialized = false;

	/// <summary>
	/// The single browser instance, created by GetSymbolForm and cleared again when the window is
	/// disposed.
	/// </summary>
	protected qualelia.Dialogs.MmsSymbolBrowser symbolForm = null;

	/// <summary>
	/// True until the first iomax call; its value is passed to iogk to decide whether the open
	/// browser gets closed.
	/// </summary>
	private bool firstRefresh = true;

	public MmsModuleControl()
	{
		InitializeComponent();
		initialized = true;
		CreateSubControls();
		iomdd.AllowDrop = true;
		iomde.AllowDrop = true;
		iomcv.SelectedIndex = 0;
		iomcv.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(TabControl_SelectionChanged);
		iomcv.AllowDrop = true;
		linkEditSymbols.Text = iomf.ioma("SelectSymbols");
		// The link area is recomputed from the localized text, because the designer sets a fixed
		// span of 30 characters.
		linkEditSymbols.LinkArea = new LinkArea(0, linkEditSymbols.Text.Length);
		base.AutoScaleMode = AutoScaleMode.None;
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
		addPanel = new iomw();
		linkEditSymbols = new LinkLabel();
		iomcv.SuspendLayout();
		(iomcw).SuspendLayout();
		((ISupportInitialize)iomcy).BeginInit();
		(iomdb).SuspendLayout();
		(iomdc).SuspendLayout();
		addPanel.SuspendLayout();
		SuspendLayout();
		iomcv.Controls.SetChildIndex(iomcw, 0);
		(iomcw).Controls.Add(addPanel);
		(iomcw).Controls.SetChildIndex(iomcx, 0);
		(iomcw).Controls.SetChildIndex(iomcy, 0);
		(iomcw).Controls.SetChildIndex(addPanel, 0);
		iomcx.Size = new Size(338, 463);
		addPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		addPanel.ioma = SystemColors.ControlDark;
		addPanel.Controls.Add(linkEditSymbols);
		addPanel.Location = new Point(16, 476);
		addPanel.Name = "addPanel";
		addPanel.Size = new Size(338, 32);
		addPanel.TabIndex = 5;
		linkEditSymbols.AutoSize = true;
		linkEditSymbols.ImeMode = ImeMode.NoControl;
		linkEditSymbols.LinkArea = new LinkArea(0, 30);
		linkEditSymbols.LinkBehavior = LinkBehavior.AlwaysUnderline;
		linkEditSymbols.Location = new Point(5, 8);
		linkEditSymbols.Name = "linkEditSymbols";
		linkEditSymbols.Size = new Size(114, 17);
		linkEditSymbols.TabIndex = 0;
		linkEditSymbols.TabStop = true;
		linkEditSymbols.Text = "Select MMS variables";
		linkEditSymbols.UseCompatibleTextRendering = true;
		linkEditSymbols.Click += new System.EventHandler(LinkEditSymbols_Click);
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.Name = "MmsModuleControl";
		iomcv.ResumeLayout(false);
		(iomcw).ResumeLayout(false);
		(iomcw).PerformLayout();
		((ISupportInitialize)iomcy).EndInit();
		(iomdb).ResumeLayout(false);
		(iomdc).ResumeLayout(false);
		addPanel.ResumeLayout(false);
		addPanel.PerformLayout();
		ResumeLayout(false);
	}

	/// <summary>
	/// iomag and the tab and diagnostic handlers use the two controls created here, so this must
	/// run before any of them.
	/// </summary>
	protected virtual void CreateSubControls()
	{
		connectionControl = new iomanx();
		diagnosticsControl = new iomanz(this);
		diagnosticsControl.UserControl.Dock = DockStyle.Fill;
	}

	/// <summary>
	/// Keeps the connection page at index 1 and the diagnostics page last, creating each one on the
	/// first call. It then makes sure iomdc follows iomdb.
	/// </summary>
	protected override void iomag(bool a)
	{
		base.iomag(a);
		if (connectionTabPage == null)
		{
			connectionTabPage = new Crownwood.DotNetMagic.Controls.TabPage(iomf.ioma("Connection"), connectionControl, iomcv.ImageList, 89);
			iomcv.TabPages.Insert(1, connectionTabPage);
		}
		else if (iomcv.TabPages.IndexOf(connectionTabPage) != 1)
		{
			if (iomcv.TabPages.Contains(connectionTabPage))
			{
				iomcv.TabPages.Remove(connectionTabPage);
			}
			iomcv.TabPages.Insert(1, connectionTabPage);
		}
		if (diagnosticsTabPage == null)
		{
			diagnosticsTabPage = new Crownwood.DotNetMagic.Controls.TabPage(iomf.ioma("Diagnostics"), diagnosticsControl.UserControl, iomcv.ImageList, 56);
			iomcv.TabPages.Add(diagnosticsTabPage);
		}
		else if (iomcv.TabPages.IndexOf(diagnosticsTabPage) != iomcv.TabPages.Count - 1)
		{
			iomcv.TabPages.Remove(diagnosticsTabPage);
			iomcv.TabPages.Add(diagnosticsTabPage);
		}
		int num = iomcv.TabPages.IndexOf(iomdb);
		int num2 = iomcv.TabPages.IndexOf(iomdc);
		// If iomdb is at 3 and iomdc at 2, removing iomdc moves iomdb to 2, and inserting at 3
		// puts iomdc right after it.
		if (num > 0 && num2 > 0 && num > num2)
		{
			if (iomcv.TabPages.Contains(iomdc))
			{
				iomcv.TabPages.Remove(iomdc);
			}
			iomcv.TabPages.Insert(num, iomdc);
		}
	}

	protected override void ionk()
	{
		base.ionk();
		// A read-only module disables both the symbol link and the connection settings.
		linkEditSymbols.Enabled = !iomcz.IsReadOnly;
		connectionControl.ioma(iomcz.IsReadOnly);
	}

	protected void UpdateLinkEnabled()
	{
		if (iomcz.IsReadOnly)
		{
			linkEditSymbols.Enabled = false;
			return;
		}
		string text = GetAdbName();
		// The link is enabled only when the module has an ADB name and ioca finds an entry for
		// that name.
		if (text.Length == 0 || iomanw.ioma.ioca(text) == null)
		{
			linkEditSymbols.Enabled = false;
		}
		else
		{
			linkEditSymbols.Enabled = true;
		}
	}

	/// <summary>
	/// Builds the browser once, 10 pixels right of and below the parent form, and makes it owned by
	/// iomjp.ape. Every call refreshes the connection control and gives the browser the module's
	/// current connection.
	/// </summary>
	public virtual qualelia.Dialogs.MmsSymbolBrowser GetSymbolForm()
	{
		if (symbolForm == null)
		{
			symbolForm = new qualelia.Dialogs.MmsSymbolBrowser(this);
			System.Drawing.Point location = ParentForm.Location;
			location.Offset(10, 10);
			symbolForm.Location = location;
			symbolForm.Disposed += SymbolForm_Disposed;
			iomjp.ape.AddOwnedForm(symbolForm);
		}
		connectionControl.iomb();
		symbolForm.UpdateConnection(iomcz as ioclo);
		return symbolForm;
	}

	/// <summary>
	/// Unhooks the handler and clears the field, so the next GetSymbolForm creates a fresh browser.
	/// It then reactivates the owner window.
	/// </summary>
	protected void SymbolForm_Disposed(object a, System.EventArgs e)
	{
		if (symbolForm != null)
		{
			iomjp iomjp2 = iomjp.ape;
			if (iomjp2 != null)
			{
				iomjp2.RemoveOwnedForm(symbolForm);
			}
			symbolForm.Disposed -= SymbolForm_Disposed;
			symbolForm = null;
			iomjp2?.Activate();
		}
	}

	public void CloseSymbolForm()
	{
		if (symbolForm != null)
		{
			symbolForm.Dispose();
			symbolForm = null;
		}
	}

	private void HideSymbolForm()
	{
		if (symbolForm != null)
		{
			symbolForm.Hide();
		}
	}

	/// <summary>
	/// If b is true, the digital grid on iomdc is used, otherwise the analog grid on iomdb. When
	/// the tab had to be switched, focus jumps to the first row with an empty symbol. If there is
	/// none, one signal is added (rounded up to 16) and the search runs again. Returns false if no
	/// free row is found.
	/// </summary>
	public virtual bool AssignSymbol(ioclz a, bool b)
	{
		GridView gridView = null;
		bool flag = false;
		if (b)
		{
			if (!iomdc.Selected)
			{
				iomcv.SelectedTab = iomdc;
				flag = true;
			}
			gridView = iomde.iomb;
		}
		else
		{
			if (!iomdb.Selected)
			{
				iomcv.SelectedTab = iomdb;
				flag = true;
			}
			gridView = iomdd.iomb;
		}
		int num = gridView.FocusedRowHandle;
		if (flag)
		{
			bool flag2 = false;
			GridColumn column = gridView.Columns["Symbol"];
			for (int i = 0; i < gridView.DataRowCount; i++)
			{
				object rowCellValue = gridView.GetRowCellValue(i, column);
				if (rowCellValue == null || rowCellValue.ToString() == "")
				{
					num = i;
					gridView.FocusedRowHandle = num;
					flag2 = true;
					break;
				}
			}
			if (!flag2)
			{
				// For b false this is AddSignals(1, 0), which grows the analog count by one block
				// of 16.
				AddSignals((!b) ? 1 : 0, b ? 1 : 0);
				for (int j = 0; j < gridView.DataRowCount; j++)
				{
					object rowCellValue2 = gridView.GetRowCellValue(j, column);
					if (rowCellValue2 == null || rowCellValue2.ToString() == "")
					{
						num = j;
						gridView.FocusedRowHandle = num;
						flag2 = true;
						break;
					}
				}
			}
			if (!flag2)
			{
				MessageBox.Show(ParentForm, iomf.ioma("NoMoreFreeSignals"), ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
		}
		// With no focused row the handle is negative, so the symbol goes into row 0.
		if (num < 0)
		{
			num = 0;
			gridView.FocusedRowHandle = num;
		}
		ioclp ioclp2 = gridView.GetRow(num) as ioclp;
		if (ioclp2 == null)
		{
			return false;
		}
		ioclp2.SetSymbol(a);
		gridView.SetRowCellValue(num, gridView.Columns["Symbol"], ioclp2.Symbol);
		// After writing the last row, focus moves to row 0 of the other tab's grid. For example,
		// filling the last digital row switches to the analog grid.
		num++;
		if (num == gridView.DataRowCount)
		{
			if (iomdc.Selected)
			{
				gridView = iomdd.iomb;
				iomdb.Selected = true;
			}
			else
			{
				gridView = iomde.iomb;
				iomdc.Selected = true;
			}
			gridView.FocusedRowHandle = -1;
			num = 0;
		}
		gridView.FocusedRowHandle = num;
		return true;
	}

	/// <summary>
	/// Counts are rounded up to multiples of 16, so 1 becomes 16, 17 becomes 32 and 0 stays 0.
	/// Modules that do not implement IVariableNrSignalsModule are left unchanged. iomag runs again
	/// only when a count grows from zero.
	/// </summary>
	protected virtual void AddSignals(int a, int b)
	{
		bool flag = false;
		if (!(iomcz is IVariableNrSignalsModule iVariableNrSignalsModule))
		{
			return;
		}
		a = 16 * ((a + 15) / 16);
		b = 16 * ((b + 15) / 16);
		int num = iVariableNrSignalsModule.NrAnalogSignals + a;
		int num2 = iVariableNrSignalsModule.NrDigitalSignals + b;
		if (a > 0)
		{
			if (iVariableNrSignalsModule.NrAnalogSignals == 0)
			{
				flag = true;
			}
			iVariableNrSignalsModule.NrAnalogSignals = num;
		}
		if (b > 0)
		{
			if (iVariableNrSignalsModule.NrDigitalSignals == 0)
			{
				flag = true;
			}
			iVariableNrSignalsModule.NrDigitalSignals = num2;
		}
		if (flag)
		{
			iomag();
		}
		iomai();
		iomcx.Refresh();
	}

	/// <summary>
	/// Searches the iocj signals first, then the iocl signals, for the first empty symbol. The text
	/// keeps the last filled symbol before it, so ["A","B",""] gives row 2 and "B". If both lists
	/// are full, row 0 of the first grid is used.
	/// </summary>
	private void LinkEditSymbols_Click(object a, EventArgs b)
	{
		int num = -1;
		bool flag = true;
		string text = "";
		iocbah[] array = iomcz.iocj(iocahb.Mms, true) as iocbah[];
		text = ((array.Length != 0) ? array[0].Symbol : "");
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i].Symbol == "")
			{
				num = i;
				break;
			}
			text = array[i].Symbol;
		}
		if (num < 0)
		{
			flag = false;
			iocbah[] array2 = iomcz.iocl(iocahb.Mms, true) as iocbah[];
			text = ((array2.Length != 0) ? array2[0].Symbol : "");
			for (int j = 0; j < array2.Length; j++)
			{
				if (array2[j].Symbol == "")
				{
					num = j;
					break;
				}
				text = array2[j].Symbol;
			}
		}
		if (num < 0)
		{
			num = 0;
			flag = true;
		}
		// flag true means the match came from the iocj list (or nothing was found), so the iomdb
		// tab and its grid are used.
		if (flag)
		{
			iomdb.Selected = true;
			iomdd.iomb.FocusedRowHandle = num;
		}
		else
		{
			iomdc.Selected = true;
			iomde.iomb.FocusedRowHandle = num;
		}
		GetIpAddress();
		qualelia.Dialogs.MmsSymbolBrowser iomaod2 = GetSymbolForm();
		iomaod2.MultipleSelection = true;
		iomaod2.SymbolName = text;
		iomaod2.Show();
		iomaod2.Activate();
	}

	/// <summary>
	/// Returns null when the module is not an ioclo; GetAdbName does the same.
	/// </summary>
	public string GetIpAddress()
	{
		return (iomcz as ioclo)?.iocb.IpAddress;
	}

	public string GetAdbName()
	{
		return (iomcz as ioclo)?.iocb.AdbName;
	}

	public void UpdateSymbolForm()
	{
		if (symbolForm != null)
		{
			symbolForm.ResetSymbols();
		}
	}

	/// <summary>
	/// Closes the browser when iogk says so, then rebinds the connection and diagnostics controls
	/// to the current module.
	/// </summary>
	public override void iomax(object a, object b)
	{
		base.iomax(a, b);
		if (iomanw.ioma.iogk(firstRefresh))
		{
			CloseSymbolForm();
		}
		UpdateLinkEnabled();
		firstRefresh = false;
		connectionControl.ioma(iomcz as ioclo);
		diagnosticsControl.SetModule(iomcz as ioclo);
	}

	public override void iomay()
	{
		connectionControl.iomb();
		base.iomay();
	}

	public override void ionl(IDiagnoseProvider a)
	{
		if (initialized)
		{
			base.ionl(a);
		}
	}

	/// <summary>
	/// Requests come only from the selected diagnostics or connection tab. With neither tab
	/// selected, nothing is added.
	/// </summary>
	protected override void iomar(IDiagnoseProvider a, System.Collections.Generic.List<DiagnoseRequest> b, ref int c)
	{
		if (diagnosticsTabPage != null && diagnosticsTabPage.Selected)
		{
			diagnosticsControl.AddRequestedDiagInfo(a, b, ref c);
		}
		else if (connectionTabPage.Selected)
		{
			connectionControl.ioma(a, b, ref c);
		}
	}

	/// <summary>
	/// Only replies whose id equals iomdh are handled, and they go to the same tab that made the
	/// requests.
	/// </summary>
	public override void iomac(string a, int b, object[] c)
	{
		if (b != iomdh)
		{
			return;
		}
		if (diagnosticsTabPage != null && diagnosticsTabPage.Selected)
		{
			diagnosticsControl.UpdateRequestedDiagInfo(c);
		}
		else if (connectionTabPage.Selected)
		{
			connectionControl.ioma(c);
		}
	}

	private void TabControl_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl a, Crownwood.DotNetMagic.Controls.TabPage b, Crownwood.DotNetMagic.Controls.TabPage c)
	{
		if (c != null)
		{
			ioml();
		}
		if (b == connectionTabPage)
		{
			connectionControl.iomb();
			iomcx.Refresh();
			UpdateLinkEnabled();
		}
	}

	/// <summary>
	/// Callback Finished is called here only when there is no provider, when DoCommand returns
	/// false, or after reporting an exception as an error.
	/// </summary>
	internal void TestConnection(IQualeliaCallback a)
	{
		IDiagnoseProvider2 iDiagnoseProvider = iomjp.ape.iomhb(true) as IDiagnoseProvider2;
		if (iDiagnoseProvider == null)
		{
			a.Finished();
			return;
		}
		try
		{
			ioclo obj = iomcz as ioclo;
			CAbbMmsConnectionArgs obj2 = new CAbbMmsConnectionArgs(obj.iocb, obj.Name, a);
			if (!iDiagnoseProvider.DoCommand(DiagCommandType.AbbMMSConnection, obj2))
			{
				a.Finished();
			}
		}
		catch (Exception ex)
		{
			a.Report(qualeliaMessageType.Error, ex.Message, false);
			a.Finished();
		}
	}
}
