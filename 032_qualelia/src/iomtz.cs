/*
 * Module view for signals that carry symbols. Rows flagged iomj are painted red, and a link opens
 * a shared symbol form on the first free symbol of either tab. The symbol form is created lazily
 * by ebl and owned by the main form. It is hidden by iomay and disposed by iomax when iopv(false)
 * is true, and its Disposed handler clears the field. ioma(resource, symbol, ...) writes a chosen
 * symbol into a grid row and moves focus to the next usable row, crossing between the two grids.
 * Diagnose requests are built only for iocbkr modules and only for signals with a symbol.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

internal class iomtz : iomjl {

    /// <summary>
    /// Lazily created by ebl and set back to null by ebm or by the form's Disposed handler, so at
    /// most one symbol form exists at a time.
    /// </summary>
    private iomud symbolForm;
    private System.ComponentModel.IContainer components;
    private iomw addPanel;
    private LinkLabel linkEditSymbols;

    public iomtz() {
        this.InitializeComponent();
        this.iomdd.iomb.OptionsView.EnableAppearanceEvenRow = false;
        this.iomdd.iomb.OptionsView.EnableAppearanceOddRow = false;
        this.iomdd.iomb.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.OnRowStyle);
        // Both grids report changes through iomh, and a change in the Symbol column triggers
        // iomm(false).
        this.iomdd.iomh += new iomcc(this.ioma);
        this.iomde.iomb.OptionsView.EnableAppearanceEvenRow = false;
        this.iomde.iomb.OptionsView.EnableAppearanceOddRow = false;
        this.iomde.iomb.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.OnRowStyle);
        this.iomde.iomh += new iomcc(this.ioma);

        this.linkEditSymbols.Text = global::iomf.ioma("SelectSymbols");
        // The link area is reset to the full localized text, because the designer fixed it at 30
        // characters.
        this.linkEditSymbols.LinkArea = new LinkArea(0, this.linkEditSymbols.Text.Length);
    }

    protected override void ionk() {
        base.ionk();
        // Read-only modules keep the grids visible but disable symbol selection.
        linkEditSymbols.Enabled = (!this.iomcz.IsReadOnly);
    }

    /// <summary>
    /// Modules that are not iocbkr produce no diagnose requests at all.
    /// </summary>
    public override void ionl(IDiagnoseProvider provider) {
        if (this.iomcz is iocbkr) {
            base.ionl(provider);
            return;
        }
    }

    protected override void iomar(IDiagnoseProvider provider, List<qualelia.DiagnoseRequest> requests, ref int count) {
        iocbkr module = this.iomcz as iocbkr;
        if (module == null || ((iocbkq)module).ioca() == null) {
            return;
        }

        // Requests are built from the module's first link and its ioca link, and signals with an
        // empty Symbol are filtered out.
        iomdi.ioma(module.Links[0], ((iocbkq)module).ioca(), requests, ((Func<iocbao, bool>)((signal) => {
            return (signal as iocbks).Symbol.Length != 0;
        })));
    }

    protected void ioma(object a, iomcd @as) {
        if (@as.iomb == "Symbol") {
            this.iomm(false);
        }
    }

    public override void iomax(object item, object context) {
        base.iomax(item, context);

        // A pending symbol form is disposed when iopv(false) holds, so it does not stay tied to
        // the previous item.
        if (iomtv.ioma.iopv(false)) {
            ebm();
        }

        this.iomdd.iomby();
        this.iomde.iomby();
    }

    public override void iomay() {
        // The form is only hidden, not disposed, so ebl can show it again with its state.
        this.HideSymbolForm();
        base.iomay();
    }

    protected override void iomae(object sender, PropertyValueChangedEventArgs e) {
        // A DataLink change resets the module with iocar, notifies the main form, and then re-runs
        // iomh and ioml; all other properties go to the base handler.
        if (e.ChangedItem.PropertyDescriptor.Name == "DataLink") {
            this.iomcz.iocar();
            iomjp.ape.iomch(this.iomcz);

            this.iomh(this.iomcz);
            this.ioml();
        }
        else {
            base.iomae(sender, e);
        }
    }

    public bool IsXPact {
        get {
            return (this.iomcz is iocbkr);
        }
    }

    /// <summary>
    /// Finds the device by the name of the link's board configuration in iomtv.ioma.ioca, and
    /// returns null if there is no module, no link or no entry.
    /// </summary>
    public iocbld ioma() {
        if (this.iomcz == null) {
            return null;
        }
        qualelia.IoConfiguration.CXPactLink link = ((iocbkq)this.iomcz).ioca();
        if (link == null) {
            return null;
        }

        iocbld device;
        if (iomtv.ioma.ioca.TryGetValue(link.Board.Configuration.Name, out device)) {
            return device;
        }
        return null;
    }

    public List<string> ebk() {
        if (iomcz == null) {
            return null;
        }
        return ((iocbkq)iomcz).Resources();
    }

    /// <summary>
    /// The new form is placed 10 pixels right of and below the parent form and registered as owned
    /// by the main form.
    /// </summary>
    public iomud ebl() {
        if (this.symbolForm == null) {
            this.symbolForm = new iomud(this);
            Point location = base.ParentForm.Location;
            location.Offset(10, 10);
            this.symbolForm.Location = location;
            this.symbolForm.Disposed += new EventHandler(OnSymbolFormDisposed);

            iomjp.ape.AddOwnedForm(this.symbolForm);
        }
        return this.symbolForm;
    }

    public void ebm() {
        if (this.symbolForm != null) {
            this.symbolForm.Dispose();
            this.symbolForm = null;
        }
    }

    /// <summary>
    /// Undoes ebl's setup: removes ownership, detaches this handler, clears the field and gives
    /// focus back to the main form.
    /// </summary>
    private void OnSymbolFormDisposed(object sender, EventArgs e) {
        if (this.symbolForm != null) {
            iomjp mainForm = iomjp.ape;
            if (mainForm != null) {
                mainForm.RemoveOwnedForm(this.symbolForm);
            }
            this.symbolForm.Disposed -= new EventHandler(this.OnSymbolFormDisposed);
            this.symbolForm = null;
            if (mainForm != null) {
                mainForm.Activate();
            }
        }
    }

    private void HideSymbolForm() {
        if (this.symbolForm != null) {
            this.symbolForm.Hide();
        }
    }

    private void linkEditSymbols_Click(object sender, EventArgs e) {

        // Searches the first tab's output signals for the first empty symbol, then the second
        // tab's. lastSignal ends as the last non-iomj signal before that gap, or as the first
        // signal. For example, symbols A, B, "" with none flagged give freeIndex 2 and lastSignal
        // B.
        int freeIndex = -1;
        bool firstTab = true;
        iocbks lastSignal = null;

        iocbks[] signals = this.iomcz.iocj(iocahb.Output, true) as iocbks[];
        lastSignal = (signals.Length > 0) ? signals[0] : null;
        for (int i = 0; i < signals.Length; i++) {
            if (signals[i].Symbol == "") {
                freeIndex = i;
                break;
            }
            else if (!signals[i].iomj) {
                lastSignal = signals[i];
            }
        }
        if (freeIndex < 0) {
            firstTab = false;
            signals = this.iomcz.iocl(iocahb.Output, true) as iocbks[];
            lastSignal = ((signals.Length > 0) ? signals[0] : null);
            for (int j = 0; j < signals.Length; j++) {
                if (signals[j].Symbol == "") {
                    freeIndex = j;
                    break;
                }
                else if (!signals[j].iomj) {
                    lastSignal = signals[j];
                }
            }
        }
        // With no free symbol on either tab, focus falls back to row 0 of the first tab, while
        // lastSignal still comes from the second tab's scan.
        if (freeIndex < 0) {
            freeIndex = 0;
            firstTab = true;
        }
        if (firstTab) {
            this.iomdb.Selected = true;
            this.iomdd.iomb.FocusedRowHandle = freeIndex;
        }
        else {
            this.iomdc.Selected = true;
            this.iomde.iomb.FocusedRowHandle = freeIndex;
        }

        // The form opens in Auto data-type mode, prefilled from lastSignal's resource and symbol,
        // or with an empty symbol.
        iomud form = this.ebl();
        form.iomf = true;
        form.DataTypeMode = DataTypeMode.Auto;
        form.iomc = this.IsXPact;
        form.iome = this.ioma();
        if (lastSignal != null) {
            form.ioma = lastSignal.Resource;
            form.iomb = lastSignal.Symbol;
        }
        else {
            form.iomb = "";
        }
        form.Show();
        form.Activate();
    }

    /// <summary>
    /// Writes resource and symbol into the focused row of the chosen grid and returns false if
    /// there is no row to write. When the tab had to be switched, the first row with an empty
    /// Symbol cell is used instead. If there is none, the user is told that no free signals remain.
    /// </summary>
    public bool ioma(iocblg resource, string symbol, bool secondTab, bool flag) {

        GridView view = null;
        bool tabChanged = false;

        if (secondTab) {
            if (!this.iomdc.Selected) {
                this.iomcv.SelectedTab = this.iomdc;
                tabChanged = true;
            }
            view = this.iomde.iomb;
        }
        else {
            if (!this.iomdb.Selected) {
                this.iomcv.SelectedTab = this.iomdb;
                tabChanged = true;
            }
            view = this.iomdd.iomb;
        }

        int rowHandle = view.FocusedRowHandle;

        if (tabChanged) {
            bool found = false;
            DevExpress.XtraGrid.Columns.GridColumn col = view.Columns["Symbol"];
            for (int i = 0; i < view.DataRowCount; i++) {
                object rowCellValue = view.GetRowCellValue(i, col);
                if (rowCellValue == null || rowCellValue.ToString() == "") {
                    rowHandle = i;
                    view.FocusedRowHandle = rowHandle;
                    found = true;
                    break;
                }
            }
            if (!found) {
                MessageBox.Show(
                    base.ParentForm,
                    global::iomf.ioma("NoMoreFreeSignals"),
                    base.ParentForm.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                return false;
            }
        }

        // A grid with no focused row, handle -1, starts at its first row.
        if (rowHandle < 0) {
            rowHandle = 0;
            view.FocusedRowHandle = rowHandle;
        }

        iocbks row = view.GetRow(rowHandle) as iocbks;
        if (row == null) {
            return false;
        }

        row.iopu(resource, symbol, true, flag);
        // Setting the cell makes the grid show the new symbol at once.
        view.SetRowCellValue(rowHandle, view.Columns["Symbol"], row.Symbol);

        bool done = false;
        int steps = 0;
        // Moves focus to the next row that is not iomj. Passing the end of a grid jumps to row 0
        // of the other grid, so with 8 rows and focus on 7, the next candidate is row 0 of the
        // other tab. The 128-step cap ends the loop even when no row qualifies.
        do {
            rowHandle++;
            steps++;

            if (rowHandle == view.DataRowCount) {
                if (this.iomdc.Selected) {
                    view = this.iomdd.iomb;
                    this.iomdb.Selected = true;
                }
                else {
                    view = this.iomde.iomb;
                    this.iomdc.Selected = true;
                }
                view.FocusedRowHandle = -1;
                rowHandle = 0;
            }

            iocbks nextRow = view.GetRow(rowHandle) as iocbks;
            done = (nextRow != null && !nextRow.iomj || steps >= 128);
        }
        while (!done);
        view.FocusedRowHandle = rowHandle;
        return true;
    }

    /// <summary>
    /// iomj rows get a red background with WhiteSmoke as the second colour; other rows use the
    /// alternating appearance with handle 0 counted as odd.
    /// </summary>
    private void OnRowStyle(object sender, RowStyleEventArgs e) {
        GridView view = sender as GridView;
        iocbks row = view.GetRow(e.RowHandle) as iocbks;
        if (row != null && row.iomj) {
            e.Appearance.BackColor = Color.Red;
            e.Appearance.BackColor2 = Color.WhiteSmoke;
        }
        else {
            e.CombineAppearance(e.RowHandle % 2 == 0 ? view.Appearance.OddRow : view.Appearance.EvenRow);
        }
    }

    protected override void Dispose(bool disposing) {
        if (disposing && this.components != null) {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Adds a bottom-anchored panel holding the symbol link inside iomcw and narrows iomcx to make
    /// room for it.
    /// </summary>
    private void InitializeComponent() {
        this.addPanel = new iomw();
        this.linkEditSymbols = new LinkLabel();
        this.iomcv.SuspendLayout();
        this.iomcw.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.iomcy).BeginInit();
        this.iomdb.SuspendLayout();
        this.iomdc.SuspendLayout();
        this.addPanel.SuspendLayout();
        this.SuspendLayout();

        this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
        this.iomcw.Controls.Add(this.addPanel);
        this.iomcw.Controls.SetChildIndex(this.iomcx, 0);
        this.iomcw.Controls.SetChildIndex(this.iomcy, 0);
        this.iomcw.Controls.SetChildIndex(this.addPanel, 0);

        this.iomcx.Size = new Size(338, 468);

        // addPanel
        this.addPanel.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
        this.addPanel.ioma = SystemColors.ControlDark;
        this.addPanel.Controls.Add(this.linkEditSymbols);
        this.addPanel.Location = new Point(16, 481);
        this.addPanel.Name = "addPanel";
        this.addPanel.Size = new Size(338, 32);
        this.addPanel.TabIndex = 7;

        // linkEditSymbols
        this.linkEditSymbols.AutoSize = true;
        this.linkEditSymbols.ImeMode = (System.Windows.Forms.ImeMode.NoControl);
        this.linkEditSymbols.LinkArea = new LinkArea(0, 30);
        this.linkEditSymbols.LinkBehavior = (System.Windows.Forms.LinkBehavior.
                AlwaysUnderline);
        this.linkEditSymbols.Location = new Point(6, 8);
        this.linkEditSymbols.Name = "linkEditSymbols";
        this.linkEditSymbols.Size = new Size(80, 17);
        this.linkEditSymbols.TabIndex = 0;
        this.linkEditSymbols.TabStop = true;
        this.linkEditSymbols.Text = "Select symbols";
        this.linkEditSymbols.UseCompatibleTextRendering = true;
        this.linkEditSymbols.Click += new System.EventHandler(this.linkEditSymbols_Click);

        // 
        // XPactModuleControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Name = "XPactModuleControl";
        this.iomcv.ResumeLayout(false);
        this.iomcw.ResumeLayout(false);
        this.iomcw.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)this.iomcy).EndInit();
        this.iomdb.ResumeLayout(false);
        this.iomdc.ResumeLayout(false);
        this.addPanel.ResumeLayout(false);
        this.addPanel.PerformLayout();
        this.ResumeLayout(false);
    }
}
