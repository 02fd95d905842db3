/*
 * Provides the X-Pact module page with analog and digital signal grids, a grid cell editor that
 * opens the symbol form, an error reporter, and a singleton manager that keeps the address book
 * files in step with the server. Signals dropped onto a grid, or picked in the symbol form, are
 * copied into grid rows by CheckSelection or by the editor button; both go through
 * iomtq.GetChildForm, so a page has at most one symbol form at a time. iomtt.Instance is created
 * on first use and installs an iomts as the base's error reporter. Its iopz compares the server
 * files with a local index before the base reloads, and after a reload it closes every page's
 * symbol form. Importing a zip, and saving changes in the address book editor, both end in
 * UploadToServer, which forces a reload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;

using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;

using qualelia.Utility;
using qualelia.Utility.Win32;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;

using eDataType = qualelia.Client.IoManager.DataTypeMode;

#region XPactAdv.move
/// <summary>
/// Module page with two grids of signal rows, analog and digital, on tabs of xmcTab, plus a link
/// that opens the symbol form. Signals can be dragged onto the grids, and each one fills one row.
/// </summary>
internal class iomtq : iomjl
{
    /// <summary>
    /// The page's symbol form. It is null until GetChildForm creates it and null again after the
    /// form is disposed, because m_symbolManager_Disposed keeps the field in step even when the
    /// form closes itself.
    /// </summary>
    private iomtp m_symbolManager;
    private IContainer components = null;

    /// <summary>The comment settings the symbol form shows and sets.</summary>
    public XPAdvCommentSettings ioma { get; } = new XPAdvCommentSettings();

    /// <summary>
    /// The link text comes from localized resources, and the link area is reset to the full text
    /// length because the designer set it to 30 characters. Both grids accept drops and route their
    /// iomh events to OnGridColumnEvent. The tab control gets only DragOver: hovering over a tab
    /// switches to the matching grid, but a drop there is never allowed.
    /// </summary>
    public iomtq()
    {
        InitializeComponent();

        linkEditSymbols.Text = iomf.ioma("SelectSymbols");
        linkEditSymbols.LinkArea = new LinkArea(0, linkEditSymbols.Text.Length);

        m_dgAnalog.iomh += new iomcc(OnGridColumnEvent);
        m_dgDigital.iomh += new iomcc(OnGridColumnEvent);
        
        m_dgAnalog.AllowDrop = true;
        m_dgAnalog.DragOver += CXPAdvModuleControl_DragOver;
        m_dgAnalog.DragDrop += CXPAdvModuleControl_DragDrop;

        m_dgDigital.AllowDrop = true;
        m_dgDigital.DragOver += CXPAdvModuleControl_DragOver;
        m_dgDigital.DragDrop += CXPAdvModuleControl_DragDrop;


        xmcTab.AllowDrop = true;
        xmcTab.DragOver += CXPAdvModuleControl_DragOver;
    }

    /// <summary>
    /// The symbol link is enabled only while the configuration is writable.
    /// </summary>
    protected override void ionk()
    {
        base.ionk();
        linkEditSymbols.Enabled = !m_config.IsReadOnly;
    }

    /// <summary>
    /// The diagnose provider reaches the base only for X-Pact modules; for any other module type
    /// the call is ignored.
    /// </summary>
    public override void ionl(qualelia.IDiagnoseProvider service)
    {
        if (IsXPact)
            base.ionl(service);
    }

    /// <summary>
    /// Reacts only on X-Pact modules, and only to events whose iomb is the Symbol column.
    /// </summary>
    protected void OnGridColumnEvent(object sender, iomcd e)
    {
        if (IsXPact && e.iomb == "Symbol")
        {
            iomm(false);
        }
    }

    /// <summary>
    /// After the base handling, asks the shared manager for a non-forced iopz. That call contacts
    /// the server only when the books are not yet marked as loaded.
    /// </summary>
    public override void iomax(object sender, object e)
    {
        base.iomax(sender, e);
        iomtt.Instance.iopz(false);
    }
    /// <summary>
    /// The symbol form is hidden, not disposed, so the next GetChildForm call returns the same
    /// form.
    /// </summary>
    public override void iomay()
    {
        this.HideChildForm();
        base.iomay();
    }

    /// <summary>
    /// False while m_config is null. True only when the configuration's module type is XPact.
    /// </summary>
    public bool IsXPact
    {
        get
        {
            return m_config != null && m_config.iojn == ModuleType.XPact;
        }
    }

    /// <summary>
    /// The configuration as iocblq, or null when it is of another type or not set.
    /// </summary>
    public iocblq XPactConfiguration
    {
        get
        {
            return m_config as iocblq;
        }
    }

    /// <summary>
    /// Builds the form on the first call and returns the same instance afterwards. The form is
    /// placed 10 pixels right and down from the parent form, so a parent at (200, 100) puts it at
    /// (210, 110), and it is registered as owned by the main window iomjp.ape. ParentForm must be
    /// set, so the page has to sit on a form before the first call.
    /// </summary>
    public iomtp GetChildForm()
    {
        if (m_symbolManager == null)
        {
            m_symbolManager = new iomtp(this);
            Point p = ParentForm.Location;
            p.Offset(10, 10);
            m_symbolManager.Location = p;
            m_symbolManager.Disposed += new EventHandler(m_symbolManager_Disposed);
            iomjp.ape.AddOwnedForm(m_symbolManager);
        }

        return m_symbolManager;
    }

    /// <summary>
    /// Disposing raises Disposed, and its handler detaches the form from the main window and
    /// activates that window. The field ends up null either way.
    /// </summary>
    public void CloseChildForm()
    {
        if (m_symbolManager != null)
        {
            m_symbolManager.Dispose();
            m_symbolManager = null;
        }
    }

    /// <summary>
    /// Runs whenever the symbol form is disposed, whether by CloseChildForm or by the form itself.
    /// It removes the ownership, unhooks itself and clears the field before activating the main
    /// window, so the next GetChildForm builds a new form. The null check stops a second call from
    /// repeating this.
    /// </summary>
    void m_symbolManager_Disposed(object sender, EventArgs e)
    {
        if (m_symbolManager != null)
        {
            iomjp bb = iomjp.ape;
            if (bb != null)
                bb.RemoveOwnedForm(m_symbolManager);
            m_symbolManager.Disposed -= new EventHandler(m_symbolManager_Disposed);
            m_symbolManager = null;

            if (bb != null)
                bb.Activate();
        }
    }

    void HideChildForm()
    {
        if (m_symbolManager != null)
        {
            m_symbolManager.Hide();
        }
    }

    /// <summary>
    /// Picks the first analog row with an empty Symbol, else the first empty digital row, else
    /// analog row 0. It focuses that row on its tab and opens the symbol form in edit mode. The
    /// form starts from vLast, which is the row just before the empty one, or the empty row itself
    /// when it is the first row. Example: analog symbols "A", "B", "" give row 2 and start symbol
    /// "B". When no row is empty, vLast is the last digital row.
    /// </summary>
    void linkEditSymbols_Click(object sender, EventArgs e)
    {
        int index = -1;
        bool bAnalog = true;
        
        iocbls vLast = null;

        // search empty symbol
        // first analog
        iocbls[] aSigns = m_config.iocj(iocahb.All, true) as iocbls[];
        if(aSigns.Length > 0) vLast = aSigns[0];

        for (int i = 0; i < aSigns.Length; ++i)
        {
            if (aSigns[i].Symbol == "")
            {
                index = i;
                break;
            }
            else
                vLast = aSigns[i];
        }

        // not found -> digital
        if (index < 0)
        {
            bAnalog = false;
            aSigns = m_config.iocl(iocahb.All, true) as iocbls[];
            vLast = aSigns.Length > 0 ? aSigns[0] : null;

            for (int i = 0; i < aSigns.Length; ++i)
            {
                if (aSigns[i].Symbol == "")
                {
                    index = i;
                    break;
                }
                else
                    vLast = aSigns[i];
            }

        }
        // not found -> first one
        if (index < 0)
        {
            // Nothing is empty in either grid, so the first analog row gets focus while vLast
            // still holds the last digital row.
            index = 0;
            bAnalog = true;
        }

        

        if (bAnalog)
        {
            m_TabAnalog.Selected = true;
            m_dgAnalog.iomb.FocusedRowHandle = index;
        }
        else
        {
            m_TabDigital.Selected = true;
            m_dgDigital.iomb.FocusedRowHandle = index;
        }

        // Edit mode with an automatic data type. The ellipsis button in iomtr opens the same form
        // modally, with Edit off and a fixed analog or digital type.
        iomtp createForm = GetChildForm();
        createForm.Edit = true;
        createForm.DataTypeMode = eDataType.Auto;
        createForm.Configuration = XPactConfiguration;
        if(vLast != null)
            createForm.Symbol = vLast.Symbol;
        else 
            createForm.Symbol =  "";

        // Show is modeless, so the form stays open next to the page until it is closed or
        // CloseChildForm disposes it.
        createForm.Show();
        createForm.Activate();
    }

    /// <summary>
    /// Writes one signal into a row of the grid that matches its kind, then moves focus on to the
    /// next row; returns false when no row could be filled. If the matching tab was not showing,
    /// the first row with an empty Symbol is used instead of the focused row, and the user is told
    /// when none is left. Otherwise the focused row is overwritten.
    /// </summary>
    public bool CheckSelection(CXPAdvVar sign, bool bDigital, bool useComment)
    {
        GridView gw = null;
        bool bForceSelect = false;
        if (bDigital)
        {
            if (!m_TabDigital.Selected)
            {
                xmcTab.SelectedTab = m_TabDigital;
                bForceSelect = true;
            }
            gw = m_dgDigital.iomb;
        }
        else
        {
            if (!m_TabAnalog.Selected)
            {
                xmcTab.SelectedTab = m_TabAnalog;
                bForceSelect = true;
            }
            gw = m_dgAnalog.iomb;
        }


        int currRow = gw.FocusedRowHandle;

        if (bForceSelect)
        {
            // search empty signal inside list
            bool found = false;
            GridColumn symbolCol = gw.Columns["Symbol"];
            for (int i = 0; i < gw.DataRowCount; ++i)
            {
                object o = gw.GetRowCellValue(i, symbolCol);
                if (o == null || o.ToString() == "")
                {
                    currRow = i;
                    gw.FocusedRowHandle = currRow;
                    found = true;
                    break;
                }
            }
            // The freshly selected grid has no empty row, so nothing is written and the error box
            // is shown over the parent form.
            if (!found)
            {
                MessageBox.Show(ParentForm,
                    iomf.ioma("NoMoreFreeSignals"),
                    ParentForm.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }
        }

        // No row is focused (handle below 0), so the first row is used.
        if (currRow < 0)
        {
            currRow = 0;
            gw.FocusedRowHandle = currRow;
        }

        // The row object takes the signal's values, and RFM signals use their own copy method.
        // Then the Symbol cell is set through the grid, not through the object, to the signal's
        // full name.
        iocbls adv = gw.GetRow(currRow) as iocbls;
        if (adv == null)
            return false;

        if (sign is CXPAdvRfmVar)
        {
            adv.CopyRFMValues((CXPAdvRfmVar)sign, true, useComment);
        }
        else
        {
            adv.CopyValues(sign, true, useComment );
        }

        
        string value = sign.GetFullSymbolName();
        gw.SetRowCellValue(currRow, gw.Columns["Symbol"], value);

        // Steps to the next row until a row holds an iocbls or 128 steps have passed. At the end
        // of one grid it wraps to row 0 of the other grid and switches tabs, so on the last of 16
        // digital rows the next step lands on analog row 0. The 128-step cap bounds the loop when
        // no such row is reached.
        bool leave = false;
        int total = 0;
        do
        {
            currRow++;
            total++;
            if (currRow == gw.DataRowCount)
            {
                if (m_TabDigital.Selected)
                {
                    gw = m_dgAnalog.iomb;
                    m_TabAnalog.Selected = true;
                }
                else
                {
                    gw = m_dgDigital.iomb;
                    m_TabDigital.Selected = true;
                }
                gw.FocusedRowHandle = -1;
                currRow = 0;
            }

            leave = (gw.GetRow(currRow) is iocbls) || (total >= 128);

        } while (!leave);

        gw.FocusedRowHandle = currRow;

        return true;


    }
    /// <summary>
    /// Shows no drop effect unless the configuration is writable and the manager recognises signals
    /// in the data. Over the tab control it only switches the tab to the signals' kind. Over a grid
    /// of the other kind, it selects the matching tab and hit-tests in that grid's view. A drop is
    /// allowed only over a data row.
    /// </summary>
    void CXPAdvModuleControl_DragOver(object sender, DragEventArgs e)
    {
        e.Effect = DragDropEffects.None;
        if (m_config.IsReadOnly)
            return;

        CXPAdvVar[] signs = iomtt.Instance.ioca(e.Data, IsXPact);
        if (signs != null)
        {
            // Only the first signal decides analog or digital here. In a mixed drop,
            // CheckSelection still routes each signal by its own kind.
            bool isDigital = signs[0].IsDigital;

            z dg = sender as z;
            if (dg == null) // not the grid?
            {
                if (isDigital)
                    xmcTab.SelectedTab = m_TabDigital;
                else
                    xmcTab.SelectedTab = m_TabAnalog;
                return;
            }

            GridView gv = dg.iomb;
            // align grid to signal tyoe
            if ((sender == m_dgDigital) != isDigital)
            {
                if (isDigital)
                {
                    xmcTab.SelectedTab = m_TabDigital;
                    gv = m_dgDigital.iomb;
                }
                else
                {
                    xmcTab.SelectedTab = m_TabAnalog;
                    gv = m_dgAnalog.iomb;
                }
            }

            GridHitInfo hi = gv.CalcHitInfo(dg.PointToClient(new Point(e.X, e.Y)));
            if (hi.IsValid && hi.InRow)
            {
                e.Effect = e.AllowedEffect;
            }
            // Keeps the module's form in front while the drag passes over it.
            ParentForm.Activate();
        }
    }

    /// <summary>
    /// Only the two grids have this handler, so sender is a grid. The row under the drop point gets
    /// focus, then each signal goes to CheckSelection in turn, stopping at the first one that
    /// fails; each call moves focus on, so the next signal lands on the following row. The
    /// UseComment profile setting, default false, decides whether comments are copied.
    /// </summary>
    void CXPAdvModuleControl_DragDrop(object sender, DragEventArgs e)
    {
        if (m_config.IsReadOnly)
            return;

        CXPAdvVar[] signs = iomtt.Instance.ioca(e.Data, IsXPact);
        if (signs == null) // no CXPAdvVars
            return;


        z dg = sender as z;   // XtraGrid
        GridView gridview = dg.iomb;
        bool isDigital = signs[0].IsDigital;
        // align grid to signal tyoe
        if ((sender == m_dgDigital) != isDigital)
        {
            if (isDigital)
            {
                xmcTab.SelectedTab = m_TabDigital;
                gridview = m_dgDigital.iomb;
            }
            else
            {
                xmcTab.SelectedTab = m_TabAnalog;
                gridview = m_dgAnalog.iomb;
            }
        }
        // retrieve row en set focused row
        GridHitInfo hi = gridview.CalcHitInfo(dg.PointToClient(new Point(e.X, e.Y)));

        // A drop outside a data row changes nothing, and ApplyChanges is not called.
        if (!hi.IsValid || !hi.InRow)
            return;

        gridview.FocusedRowHandle = hi.RowHandle;


        bool useComment = Profiler.ReadProfileBool("XPAdvConfig", "UseComment", false);
        foreach (CXPAdvVar signal in signs)
        {

            if (!CheckSelection(signal, signal.IsDigital, useComment))
                break;
        }

        ApplyChanges();
    }


    /// <summary>
    /// Walks the top-level windows and brings to the foreground the first one whose title starts
    /// with the prefix tested in OnWindow. Nothing happens if no title matches.
    /// </summary>
    void ApplyChanges()
    {
        WindowsAPI.EnumWindows(new WindowsAPI.EnumWindowCallBack(OnWindow), 0);
    }

    /// <summary>
    /// EnumWindows callback: returning false ends the walk after the first match. Titles longer
    /// than the 1000-character buffer are cut, which does not affect a prefix test.
    /// </summary>
    static bool OnWindow(IntPtr hWnd, int lParam)
    {
        StringBuilder sb = new StringBuilder(1000);

        WindowsAPI.GetWindowText(hWnd, sb, sb.Capacity);
        if (sb.ToString().StartsWith("logiCAD"))
        {
            WindowsAPI.SetForegroundWindow(hWnd);
            // Stop window enumeration
            return false;
        }
        // Continue window enumeration
        return true;
    }


    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. It adds only the bottom panel with the symbol link to the controls the base
    /// already has, and sets that panel's child index to 0 so it is on top. The link's Text and
    /// LinkArea set here are replaced in the constructor.
    /// </summary>
    void InitializeComponent()
    {
        this.addPanel = new iomw();
        this.linkEditSymbols = new LinkLabel();
        this.xmcTab.SuspendLayout();
        this.iomcw.SuspendLayout();
        ((ISupportInitialize)(this.iomcy)).BeginInit();
        this.m_TabAnalog.SuspendLayout();
        this.m_TabDigital.SuspendLayout();
        this.addPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // xmcTab
        // 
        this.xmcTab.Controls.SetChildIndex(this.iomcw, 0);
        // 
        // iomcw
        // 
        this.iomcw.Controls.Add(this.addPanel);
        this.iomcw.Controls.SetChildIndex(this.iomcx, 0);
        this.iomcw.Controls.SetChildIndex(this.iomcy, 0);
        this.iomcw.Controls.SetChildIndex(this.addPanel, 0);
        // 
        // iomcx
        // 
        this.iomcx.Size = new System.Drawing.Size(338, 468);
        // 
        // addPanel
        // 
        this.addPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.addPanel.BkColor = SystemColors.ControlDark;
        this.addPanel.Controls.Add(this.linkEditSymbols);
        this.addPanel.Location = new System.Drawing.Point(16, 481);
        this.addPanel.Name = "addPanel";
        this.addPanel.Size = new System.Drawing.Size(338, 32);
        this.addPanel.TabIndex = 7;
        // 
        // linkEditSymbols
        // 
        this.linkEditSymbols.AutoSize = true;
        this.linkEditSymbols.ImeMode = ImeMode.NoControl;
        this.linkEditSymbols.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
        this.linkEditSymbols.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
        this.linkEditSymbols.Location = new System.Drawing.Point(6, 8);
        this.linkEditSymbols.Name = "linkEditSymbols";
        this.linkEditSymbols.Size = new System.Drawing.Size(80, 17);
        this.linkEditSymbols.TabIndex = 0;
        this.linkEditSymbols.TabStop = true;
        this.linkEditSymbols.Text = "Select symbols";
        this.linkEditSymbols.UseCompatibleTextRendering = true;
        this.linkEditSymbols.Click += new EventHandler(linkEditSymbols_Click);
        // 
        // XPAdvModuleControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Name = "XPAdvModuleControl";
        this.xmcTab.ResumeLayout(false);
        this.iomcw.ResumeLayout(false);
        this.iomcw.PerformLayout();
        ((ISupportInitialize)(this.iomcy)).EndInit();
        this.m_TabAnalog.ResumeLayout(false);
        this.m_TabDigital.ResumeLayout(false);
        this.addPanel.ResumeLayout(false);
        this.addPanel.PerformLayout();
        this.ResumeLayout(false);

    }

    iomw addPanel;
    LinkLabel linkEditSymbols;



}

/// <summary>
/// Grid cell editor for the Symbol column: an ellipsis button that opens the owning page's symbol
/// form as a modal dialog and copies the chosen symbol into the focused row. Grid must be set
/// before the button is clicked.
/// </summary>
internal class iomtr
{
    protected RepositoryItemButtonEdit m_repositoryItemButtonEdit1;
    public RepositoryItemButtonEdit RepositoryItem
    {
        get
        {
            return m_repositoryItemButtonEdit1;
        }
    }

    /// <summary>
    /// The grid being edited. Its third ancestor control must be an iomtq page; otherwise a click
    /// does nothing.
    /// </summary>
    public z Grid;

    public iomtr()
    {

        m_repositoryItemButtonEdit1 = new RepositoryItemButtonEdit();
        // 
        // m_repositoryItemButtonEdit1
        // 
        this.m_repositoryItemButtonEdit1.Name = "XPAdvSymbolGridEditor";

        m_repositoryItemButtonEdit1.Buttons.Clear();

        DevExpress.XtraEditors.Controls.EditorButton xpactButton = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
        m_repositoryItemButtonEdit1.Buttons.Add(xpactButton);

        m_repositoryItemButtonEdit1.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(m_repositoryItemButtonEdit1_ButtonClick);
    }

    /// <summary>
    /// Any exception in the body is swallowed, which ends the click without a message.
    /// </summary>
    protected virtual void m_repositoryItemButtonEdit1_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
        
        ButtonEdit editor = sender as ButtonEdit;
        GridView gridView = (this.Grid).iomb;

        try
        {
            iomtq xaMc = this.Grid.Parent.Parent.Parent as iomtq;
            if (xaMc == null) 
                return;

            iocbls adv = gridView.GetRow(gridView.FocusedRowHandle) as iocbls;

            if (adv == null)
                return;

            iomtp createForm = xaMc.GetChildForm();
            if (createForm != null)
            {
                createForm.Edit = false;
                // The form is limited to the grid's kind: Analog when Grid.ioma is true, else
                // Digital. Edit is off, unlike when the form is opened from the page's link.
                createForm.DataTypeMode = (this.Grid.ioma ? eDataType.Analog : eDataType.Digital);
                createForm.Configuration = xaMc.XPactConfiguration;

                // repeat symbol from the row above if empty
                string symbol = editor.Text;
                // Example: focused row 5 is empty and row 4 holds "X", so the form opens on "X".
                // Row 0 has no row above it and keeps the empty text.
                if (symbol == "")
                {
                    int rowUpIx = gridView.FocusedRowHandle - 1;
                    if (rowUpIx >= 0)
                    { 
                        iocbls rowUp = gridView.GetRow(rowUpIx) as iocbls;
                        if (rowUp != null && rowUp.Symbol != "")
                            symbol = rowUp.Symbol;
                    }
                }
                createForm.Symbol = symbol;




                // Only OK writes anything back. The editor gets the new text, the row object gets
                // the selected symbol's values (RFM signals through their own copy method), and
                // CloseEditor ends the cell edit.
                if (createForm.ShowDialog(this.Grid) == DialogResult.OK)
                {
                    
                    editor.EditValue = createForm.Symbol;
                    editor.SelectAll();
                    
                    
                    CXPAdvRfmVar rfm= createForm.SelectedSymbol as CXPAdvRfmVar;
                    if (rfm != null)
                        adv.CopyRFMValues(rfm, true, createForm.UseComment);

                    else
                        adv.CopyValues(createForm.SelectedSymbol,true, createForm.UseComment);


                    gridView.CloseEditor();
                }
            }

        }
        catch (Exception)
        {
        }

    }

}

/// <summary>
/// Error reporter that the manager's constructor places in iocbly.iocc. iopy shows the given text
/// in an error box owned by the main window, with an empty caption.
/// </summary>
internal class iomts : iocblw
{
    public iomts()
    {
    }


    public void iopy(string a)
    {
        MessageBox.Show(iomjp.ape, a, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
}



internal partial class iomtt : iocbly
{
    // central instance
    protected static iomtt m_moduleMgr;
    /// <summary>
    /// Created on first access; every later access returns the same object.
    /// </summary>
    public static iomtt Instance
    {
        get
        {
            if (m_moduleMgr == null)
                m_moduleMgr = new iomtt();

            return m_moduleMgr;
        }
    }

    // The central instance under the short name the main window uses; ioca() (iocbly) makes the next use read the books again.
    public static iomtt ioma => Instance;

    // The X-Pact project of the address books (read by iopz). A property beside the base's ioca
    // methods: calls of ioca(...) still reach them.
    public CXPAdvProject ioca => m_project;

    /// <summary>
    /// Server-side folder of the address books. It is passed unchanged to the server file handler
    /// for listing and uploading.
    /// </summary>
    protected readonly string m_serverPath = "%serverpath%XPactAdv";


    /// <summary>
    /// Sets the local cache folder under the client path, installs iomts as the base's error
    /// reporter, and creates the folder if it is missing. A failure to create the folder is
    /// ignored.
    /// </summary>
    protected iomtt()
        : base()
    {
        m_localPath = ClientPath.GetAbsolutePath("XPactAdv");
        iocbly.iocc = new iomts();

        // create local directory if necessary
        try
        {
            if (!Directory.Exists(m_localPath))
                Directory.CreateDirectory(m_localPath);

        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Checks the server only when the books are not marked as loaded, or when force is set. If
    /// CheckRemoteFiles returns true, m_allLoaded is cleared so the base reads the books again.
    /// When the base returns true, each open module page closes its symbol form.
    /// </summary>
    public override bool iopz(bool force)
    {

        // Try to synchronize with server
        if ((!m_allLoaded || force) && CheckRemoteFiles())
            m_allLoaded = false;

        bool retVal = base.iopz(force);

        // the data is reloaded, close the symbol forms of the modules
        if (retVal)
        {
            // Walks every child form of the main window; only iomtq pages have a symbol form to
            // close.
            IDictionaryEnumerator iter = iomjp.ape.m_childrenForms.GetEnumerator();
            while (iter.MoveNext())
            {
                iomtq child = iter.Value as iomtq;
                if (child != null)
                    child.CloseChildForm();
            }
        }

        return retVal;
    }


    /// <summary>
    /// Returns false when no server file handler is reachable, or when the local index matches the
    /// server. Returns true after cancelling the synchronization when the server has no files, and
    /// after running SynchronizeFiles on any difference. A match needs equal counts, and every
    /// server file must appear in the index with the same LocalFileName and LastWriteTimeUtc.
    /// </summary>
    protected bool CheckRemoteFiles()
    {
        qualelia.IPdaServerManager2 pdaServerMgr = iomjp.ape.m_server as qualelia.IPdaServerManager2;
        if (pdaServerMgr == null)
            return false;

        qualelia.IPdaServerFiles fileHandler = pdaServerMgr.GetServerSideFileHandler();
        if (fileHandler == null)
            return false;

        // get the files on the server
        qualelia.ServerFileInfo[] serverfiles = fileHandler.GetFilesInfo(m_serverPath, m_filePattern);
        if (serverfiles == null || serverfiles.Length == 0)
        {
            // no files at all on the server
            CacnelSynchronize();
            return true;

        }

        // confirm each local file that all files on the server are also present locally
        bool bUnChanged = true;

        try
        {
            // An empty array from LoadAdresBooks never has the length of the non-empty server
            // list, so a missing or stale index always leads to SynchronizeFiles.
            qualelia.ServerFileInfo[] loadedAdresBooks = LoadAdresBooks();

            // different sizes possible when files are added on client.
            if (loadedAdresBooks.Length == serverfiles.Length)
            {
                for (int i = 0; i < serverfiles.Length; ++i)
                {
                    string localfile = serverfiles[i].LocalFileName;
                    bool ok = false;
                    for (int j = 0; j < loadedAdresBooks.Length; ++j)
                    {
                        if (loadedAdresBooks[j].LocalFileName == localfile)
                        {
                            if (loadedAdresBooks[j].LastWriteTimeUtc == serverfiles[i].LastWriteTimeUtc)
                                ok = true;
                            break;
                        }
                    }
                    if (!ok)// nothing found
                    {
                        bUnChanged = false;
                        break;
                    }
                }

            }
            else
                bUnChanged = false;
        }
        catch (Exception ex)
        {
            AddError(ex.Message);
            bUnChanged = false;
        }



        // If all is well, we can simply use the local files so we can return;
        if (bUnChanged)
            return false;

        // if its not ok, let's synchronize
        SynchronizeFiles(fileHandler, serverfiles);
        return true;

    }


    /// <summary>
    /// Reads the index Addressbooks.idx written by StoreAdresBooks. The index is returned only if
    /// the local folder holds exactly as many files matching m_filePattern as it lists, and every
    /// indexed name is among them. Otherwise, or on a missing index or any read error, the result
    /// is empty. Example: an index of toc.ini and two .adr files with only one .adr on disk gives 2
    /// files against 3 and an empty result.
    /// </summary>
    protected qualelia.ServerFileInfo[] LoadAdresBooks()
    {
        qualelia.ServerFileInfo[] serverfiles;
        string sFilePath = Path.Combine(m_localPath, "Addressbooks.idx");

        try
        {

            using (FileStream fs = File.Open(sFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(qualelia.ServerFileInfo[]));
                serverfiles = (qualelia.ServerFileInfo[])serializer.ReadObject(fs);


                //check filecount on server

                // only take into account toc.ini and *.adr files
                ArrayList localFiles = new ArrayList();
                // Each ';'-separated part of the pattern is passed to Directory.GetFiles on its
                // own.
                string[] splitted = m_filePattern.Split(new char[] { ';' });
                for (int i = 0; i < splitted.Length; i++)
                {
                    string[] resultFiles = Directory.GetFiles(m_localPath, splitted[i]);
                    localFiles.AddRange(resultFiles);
                }

                string[] localfiles = (string[])localFiles.ToArray(typeof(string));

                if (localfiles.Length != serverfiles.Length)
                    return new qualelia.ServerFileInfo[0];

                // strip path from localfiles
                // and confirm that all files are still there

                for (int i = 0; i < localfiles.Length; ++i)
                {
                    localfiles[i] = Path.GetFileName(localfiles[i]);
                }

                for (int i = 0; i < serverfiles.Length; ++i)
                {
                    bool bFound = false;
                    // Only the file name part of LocalFileName is compared, because the local
                    // names have their paths stripped above.
                    string name = Path.GetFileName(serverfiles[i].LocalFileName);
                    for (int j = 0; j < localfiles.Length; j++)
                    {
                        if (name == localfiles[j])
                        {
                            bFound = true;
                            break;
                        }
                    }
                    if (!bFound)
                        return new qualelia.ServerFileInfo[0];
                }


            }
        }

        catch (Exception)
        {
            serverfiles = new qualelia.ServerFileInfo[0];
        }


        return serverfiles;
    }

    /// <summary>
    /// Replaces the index with the given server file list. A write failure is ignored.
    /// </summary>
    protected void StoreAdresBooks(qualelia.ServerFileInfo[] fileinfo)
    {
        string sFilePath = Path.Combine(m_localPath, "Addressbooks.idx");

        try
        {
            using (FileStream fs = File.Create(sFilePath))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(qualelia.ServerFileInfo[]));
                serializer.WriteObject(fs, fileinfo);
            }

        }
        catch (Exception)
        {

        }

    }

    /// <summary>
    /// Cancels the base's synchronization state, then shows the download dialog iomb for all server
    /// files into the local folder. Only an OK result records the server list as the new index. Any
    /// other result cancels again and leaves the index file untouched.
    /// </summary>
    protected void SynchronizeFiles(qualelia.IPdaServerFiles fileHandler, qualelia.ServerFileInfo[] info)
    {
        CacnelSynchronize();

        // Show the download window

        using (iomb pr = new iomb(info, m_localPath, fileHandler))
        {
            if (pr.ShowDialog() != DialogResult.OK)
            {
                // cancel checking
                CacnelSynchronize();
                return;
            }

            // check succesfull
            StoreAdresBooks(info);
        }


    }





    /// <summary>
    /// Copies the local books into the editor's folder and runs the editor modally. That folder is
    /// uploaded only when the editor reports HasChanged. The out flag carries the editor's
    /// ConfigurationsChanged, set whether or not anything was uploaded.
    /// </summary>
    public void LaunchConfigEditor(iocblo config, out bool changed)
    {
        changed = false;

        // First download latest files to local storage
        string path = qualelia.Client.XPactAdb.XPactAdbForm.AddressbookPath;
        DownLoadToLocalStorage(path);

        // Launch addressbookeditor
        qualelia.Client.XPactAdb.XPactAdbForm adb = new qualelia.Client.XPactAdb.XPactAdbForm(false);
        adb.ShowDialog(iomjp.ape);

        bool modified = adb.HasChanged;
        changed = adb.ConfigurationsChanged;
        adb.Dispose();

        // when changed, upload all ADR and TOC.ini files
        if (!modified)
            return;

        // upload to server
        UploadToServer(path);
    }






    /// <summary>
    /// Copies from the local cache; nothing is fetched from the server here. The target folder is
    /// created or emptied, then every .adr file, and toc.ini if present, is copied in with
    /// overwrite. Any error ends the copy without a message.
    /// </summary>
    void DownLoadToLocalStorage(string extractPath)
    {

        // First remove alle old files
        try
        {
            if (!Directory.Exists(extractPath))
                Directory.CreateDirectory(extractPath);
            else
                CPath.ClearDirectory(extractPath);

            // next copy all relevant file from localdir to extractdir
            string[] sAdrFiles = Directory.GetFiles(m_localPath, "*.adr");
            for (int i = 0; i < sAdrFiles.Length; i++)
            {
                File.Copy(sAdrFiles[i], Path.Combine(extractPath, Path.GetFileName(sAdrFiles[i])), true);
            }
            string tocIni = Path.Combine(m_localPath, "toc.ini");
            if (File.Exists(tocIni))
            {
                File.Copy(tocIni, Path.Combine(extractPath, "toc.ini"), true);
            }


        }
        catch (Exception)
        {
        }
    }



    /// <summary>
    /// Does nothing when the folder has no .adr files, and refuses with a message when toc.ini is
    /// missing. Otherwise it sends all .adr files plus toc.ini through the upload dialog iomc to
    /// the server folder. Whatever the dialog returns, a forced iopz follows, so the cache is
    /// checked against the server again.
    /// </summary>
    protected void UploadToServer(string path)
    {
        List<string> files = new List<string>();
        files.AddRange(Directory.GetFiles(path, "*.adr"));

        if (files.Count == 0)
            return;

        // Make sure there's a toc.ini

        string tocIni = Path.Combine(path, "toc.ini");
        if (!File.Exists(tocIni))
        {
            // if no toc.ini file, then the addressbook is corrupt
            MessageBox.Show(iomjp.ape, "Invalid addressbooks: toc.ini file is missing", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        files.Add(tocIni);


        qualelia.IPdaServerManager2 pdaServerMgr = iomjp.ape.m_server as qualelia.IPdaServerManager2;
        if (pdaServerMgr == null)
            return;

        qualelia.IPdaServerFiles fileHandler = pdaServerMgr.GetServerSideFileHandler();
        if (fileHandler == null)
            return;

        using (iomc dlg = new iomc(files.ToArray(), m_serverPath, fileHandler))
        {
            dlg.ShowDialog();
        }

        iopz(true);

    }

    /// <summary>
    /// Empties the editor's address book folder, then extracts from the chosen zip only the .ini
    /// and .adr entries, dropping any folder part of the entry names. If an error occurs, its
    /// message is shown and the upload is skipped.
    /// </summary>
    public void ImportAddressBooks()
    {
        OpenFileDialog ofd = new OpenFileDialog();
        ofd.DefaultExt = "zip";
        ofd.Multiselect = false;
        ofd.CheckFileExists = true;
        ofd.Filter = iomf.ioma("ZipFilesFilter");

        if (ofd.ShowDialog(iomjp.ape) != DialogResult.OK)
            return;

        string sPath = qualelia.Client.XPactAdb.XPactAdbForm.AddressbookPath;


        try
        {
            CPath.ClearDirectory(sPath);

            using (ICSharpCode.SharpZipLib.Zip.ZipInputStream sourceFile = new
                ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(ofd.FileName)))
            {

                ICSharpCode.SharpZipLib.Zip.ZipEntry entry;
                while ((entry = sourceFile.GetNextEntry()) != null)
                {
                    string fileName = Path.GetFileName(entry.Name);
                    // Directory entries have no file name part and are skipped.
                    if (fileName.Length == 0)
                        continue;

                    string fileExt = Path.GetExtension(fileName);
                    // The extension test is case-sensitive, so an entry named BOOK.ADR is not
                    // extracted.
                    if ((fileExt != ".ini") && (fileExt != ".adr"))
                        continue;

                    using (FileStream destFile = File.Create(Path.Combine(sPath, fileName)))
                    {
                        // Copies the entry in 64 KiB chunks until Read returns 0 at the end of the
                        // entry.
                        byte[] data = new byte[65536];
                        int count = sourceFile.Read(data, 0, data.Length);
                        while (count > 0)
                        {
                            destFile.Write(data, 0, count);
                            count = sourceFile.Read(data, 0, data.Length);
                        }
                    }
                }


            }
        }
        catch (Exception excp)
        {
            MessageBox.Show(iomjp.ape, excp.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }



        // This runs only after the extraction completed without an error.
        UploadToServer(sPath);



    }

    /// <summary>
    /// Writes toc.ini first, then every .adr file from the local cache, into a new zip at
    /// compression level 9 with Zip64 off. Entries carry only the file name, matching what
    /// ImportAddressBooks extracts. Any error, such as a missing toc.ini, shows its message.
    /// </summary>
    public void ExportAddressBooks()
    {
        SaveFileDialog sfd = new SaveFileDialog();
        sfd.Filter = iomf.ioma("ZipFilesFilter");
        sfd.AddExtension = true;
        sfd.OverwritePrompt = true;
        sfd.ValidateNames = true;

        if (sfd.ShowDialog(iomjp.ape) != DialogResult.OK)
            return;

        try
        {
            ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipf =
                new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(sfd.FileName));

            zipf.SetLevel(9);

            // No zip64
            zipf.UseZip64 = ICSharpCode.SharpZipLib.Zip.UseZip64.Off;  // old unpackers gets confused


            // First add the toc.ini file
            AddToZipFile(zipf, Path.Combine(m_localPath, "toc.ini"));

            // next AddAdbFile
            string[] sAdrFiles = Directory.GetFiles(m_localPath, "*.adr");
            for (int i = 0; i < sAdrFiles.Length; i++)
            {
                AddToZipFile(zipf, sAdrFiles[i]);
            }

            zipf.Finish();
            zipf.Close();
        }
        catch (Exception excep)
        {
            MessageBox.Show(iomjp.ape, excep.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }



    /// <summary>
    /// Reads the whole file into memory with one Read call and writes it as a single entry named by
    /// the file name alone.
    /// </summary>
    void AddToZipFile(ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipfile, string file)
    {
        FileStream fs = File.OpenRead(file);
        byte[] bytes = new byte[fs.Length];
        fs.Read(bytes, 0, bytes.Length);
        fs.Close();

        ICSharpCode.SharpZipLib.Zip.ZipEntry ze = new ICSharpCode.SharpZipLib.Zip.ZipEntry(Path.GetFileName(file));
        zipfile.PutNextEntry(ze);
        zipfile.Write(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// The file patterns that count as address books, separated by ';'. They are used for the
    /// server listing and for the local file count in LoadAdresBooks.
    /// </summary>
    protected static string m_filePattern = "toc.ini;*.adr";
}



#endregion
