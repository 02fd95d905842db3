using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;

class InspectraDebugModuleControl : iomjl
{
    private System.ComponentModel.IContainer components;
    // define custom menu action
    ToolStripMenuItem removeSignalMenuItem;
    private Timer valueInvalidationTimer;

    public InspectraDebugModuleControl()
    {
        InitializeComponent();

        valueInvalidationTimer = new Timer();
        valueInvalidationTimer.Enabled = false;
        valueInvalidationTimer.Interval = 250;
        valueInvalidationTimer.Tick += valueInvalidationTimer_Tick;

        iomdd.iomc(typeof (iocagn));
        iomdd.iombv(null, true, false);
        iomdd.vt = true;
        iomdd.EditEntryChanged += analogTable_EditEntryChanged;

        iomdd.iomh += ModuleControlChanged;
        iomdd.HasReferencedCell += analogTable_HasReferencedCell;

        iomdd.iomb.OptionsSelection.MultiSelect = true;

        iomdd.iomj += iomdd_PopupMenuShowing;
        
        // add additional tab for analog signals
        iomcv.TabPages.Add(iomdb);

        SetupAnalogTable();
    }

    protected override void Dispose( bool disposing )
    {
        if( disposing )
        {
            if (removeSignalMenuItem != null)
                removeSignalMenuItem.Dispose();
            if(components != null) 
            {
                components.Dispose();
            }
        }
        base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        iomcv.SuspendLayout();
        iomcw.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)iomcy).BeginInit();
        iomdb.SuspendLayout();
        iomdc.SuspendLayout();
        SuspendLayout();

        iomcv.Controls.SetChildIndex(iomcw, 0);
        // local texts
        iomcw.Title = "Allgemein";
        iomcy.Location = new System.Drawing.Point(377, 10);
        iomdb.AccessibleDescription = qualelia.Client.IOManagerResources.iomkg;
        iomdb.AccessibleName = qualelia.Client.IOManagerResources.iomkg;
        iomdb.Title = "Analogique";
        iomdc.AccessibleDescription = qualelia.Client.IOManagerResources.iomkg;
        iomdc.AccessibleName = qualelia.Client.IOManagerResources.iomkg;
        iomdc.Title = "Binaire";
        // own control
        AccessibleDescription = qualelia.Client.IOManagerResources.iomkg;
        AccessibleName = qualelia.Client.IOManagerResources.iomkg;
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        Name = "InspectraDebugModuleControl";
        iomcv.ResumeLayout(false);
        iomcw.ResumeLayout(false);
        iomcw.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)iomcy).EndInit();
        iomdb.ResumeLayout(false);
        iomdc.ResumeLayout(false);
        ResumeLayout(false);
    }
    #endregion

    protected override void OnLoad(EventArgs e)
    {
        // init popup menu 
        iomjp asm = iomjp.ape;
        if (asm != null)
        {
            string text = global::iomf.ioma("RemoveSignals");
            removeSignalMenuItem = new ToolStripMenuItem(text, asm.ToolbarImages.Images[0]);
            removeSignalMenuItem.Click += removeSignalMenuItem_Click;
        }

        base.OnLoad(e);
    }

    protected void SetupAnalogTable()
    {
        iomdd.iomb.CustomDrawCell += new RowCellCustomDrawEventHandler(gridView_CustomDrawCell);
    }

    private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
        GridView view = iomdd.iomb;

        // we don't want to draw the entry in the last row
        if (view.IsNewItemRow(e.RowHandle))
            return;

        iocbbi info = e.Column.Tag as iocbbi;
        if (info.iocc == GridEditType.Double || info.iocc == GridEditType.Integer)
        {
            // get row entry to check refernce cell
            int num = e.RowHandle;
            iocagn entry = view.GetRow(num) as iocagn;

            if (entry != null && !entry.iocf)
                e.Appearance.BackColor = Color.Tomato;
        }
    }

    // popup menu initialization
    void iomdd_PopupMenuShowing(object sender, qualelia.Controls.GridContextMenuEventArgs e)
    {
        if (!iomcz.IsReadOnly && removeSignalMenuItem != null)
            // debugsignale k\u00f6nnen gel\u00f6scht werden
            e.TopMenu.Items.Add(removeSignalMenuItem);
    }

    #region Database access methods

    // local delegates
    void analogTable_HasReferencedCell(iocalv irow, bool iscolumnbound, out object ofree)
    {
        iocafn entry = irow as iocafn;
        if (entry == null)
        {
            ofree = null;
            return;
        }

        ofree = entry.ioca(iscolumnbound);
    }

    void analogTable_EditEntryChanged(iocalv irow, iocbao e)
    {
        iocafn entry = irow as iocafn;
        if (entry != null)
            entry.ioca(e);
    }

    // menu item was clicked which removes one row(entry)
    void removeSignalMenuItem_Click(object sender, EventArgs e)
    {
        iocafn irow = (iocafn)(object)iomcz;

        GridView view = null;

        if (iomcv.SelectedTab == iomdb)
            view = iomdd.iomb;
        else if (iomcv.SelectedTab == iomdc)
            view = iomde.iomb;
        else
            return;

        view.DeleteSelectedRows();
    }

    internal override void iomag()
    {
        bool emptyModule = iomcz.ioca();

        iomdd.iombv(iomcz, true, emptyModule);
    }

    public override void ionl(qualelia.IDiagnoseProvider dp)
    {
        // no farther diag requests if module is empty
        if (iomcz == null || iomcz.ioca()) return;
        try
        {
            dp.ClearRequests();
        }
        catch (Exception)
        {
        }
    }

    public override void iomac(string moduleName, int reqId, object[] results)
    {
    }
    #endregion

    // local handlers
    private void ModuleControlChanged(object sender, iomcd args)
    {
        if ((args.iomb == "DebugFunction") || (args.iomb == "ModNumberToMonitor") )
        {   // start timer
            valueInvalidationTimer.Enabled = true;                
        }
    }

    private void valueInvalidationTimer_Tick(object sender, EventArgs e)
    {
        valueInvalidationTimer.Enabled = false;

        iomdd.Invalidate(true);
        iomde.Invalidate(true);
    }
}
