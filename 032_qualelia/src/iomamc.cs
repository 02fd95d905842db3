/*
 * Extends the base module control with a Connection tab that hosts the control manager's control
 * and is kept at tab index 1. Setup, module, read-only state, diagnostics requests and diagnostics
 * replies are each passed on to the control manager. Requests and replies go through only while
 * the Connection tab is selected, so the manager is polled only while its page is visible. Leaving
 * that tab calls iomdd.iombw when the manager's ioma() returns true, and the property grid is
 * refreshed then and whenever iomcw is selected.
 */
using System.Collections.Generic;
using System.Windows.Forms;


internal class iomamc : iomjl, iomih
{
    // control manager
    protected iomaly controlManager = null;

    protected Crownwood.DotNetMagic.Controls.TabPage connectionTab = null;
    private iocbj currentModule = null;

    private System.ComponentModel.IContainer components;


    public iomamc()
    {
        // This call is required by the Windows.Forms Designer.
        InitializeComponent();

        controlManager = new iomaly();
        iomcv.SelectedIndex = 0;

        // context menu and grid handling
        iomcv.AllowDrop = true;
        AutoScaleMode = AutoScaleMode.None;
    }

    protected override void iomag(bool enabled)
    {
        base.iomag(enabled);

        // The tab is created on the first call; on later calls it is moved back to index 1 if the
        // base class left it elsewhere. Image index 89 refers to the tab control's ImageList.
        if (connectionTab == null)
        {
            connectionTab = new Crownwood.DotNetMagic.Controls.TabPage(global::iomf.ioma("Connection"),
                controlManager.ioma,
                iomcv.ImageList,
                89);
            iomcv.TabPages.Insert(1, connectionTab);
        }
        else
        {
            if (iomcv.TabPages.IndexOf(connectionTab) != 1)
            {
                if (iomcv.TabPages.Contains(connectionTab))
                    iomcv.TabPages.Remove(connectionTab);
                iomcv.TabPages.Insert(1, connectionTab);
            }
        }

        int nLog = iomcv.TabPages.IndexOf(iomdb);
        int nStat = iomcv.TabPages.IndexOf(iomdc);
        // If iomdc sits before iomdb, it is moved to just after it. For example, with iomdb at 3
        // and iomdc at 2, removing iomdc shifts iomdb to 2, and inserting at 3 places iomdc
        // directly behind it.
        if (nLog > 0 && nStat > 0 && nLog > nStat)
        {
            if (iomcv.TabPages.Contains(iomdc))
                iomcv.TabPages.Remove(iomdc);
            iomcv.TabPages.Insert(nLog, iomdc);
        }
    }

    protected override void ionk()
    {
        // let control manager know about "readonly" state
        base.ionk();
        controlManager.ioma(iomcz.IsReadOnly);
    }

    public override void iomax(object setup, object module)
    {
        base.iomax(setup, module);
        currentModule = module as iocbj;
        // The module is kept in currentModule and handed to the control manager after the base
        // class has taken the setup.
        controlManager.ioma(currentModule);
    }

    public override void iomay()
    {
        // The control manager is released before the base class does its own stop handling.
        controlManager.ioma();
        base.iomay();
    }

    protected override void iomar(qualelia.IDiagnoseProvider diag, List<qualelia.DiagnoseRequest> requests, ref int reqID)
    {
        // base.iomar is not called; only the control manager's requests are added, and only while
        // the Connection tab is selected.
        if (connectionTab.Selected)
        {
            controlManager.ioma(diag, requests, ref reqID);
        }
    }

    public override void iomac(string ioaj, int id, object[] data)
    {
        // Replies are taken only for the iomdh request id, and they are dropped while another tab
        // is selected.
        if (id != iomdh)
            return;

        if (connectionTab.Selected)
        {
            // send to control manager
            controlManager.ioma(data);
        }
    }

    protected virtual void OnTabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage prev, Crownwood.DotNetMagic.Controls.TabPage current)
    {

        if (current != null)
            ioml();
        // Leaving the Connection tab asks the control manager through ioma(); a true result makes
        // iomdd run iombw, and the property grid is refreshed either way.
        if (prev != null && prev == connectionTab)
        {
            if (controlManager.ioma())
            {
                iomdd.iombw();
            }
            iomcx.Refresh();
        }

        if (current == iomcw)
        {
            iomcx.Refresh();
        }
    }

    #region Clean-up
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion

    #region Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomamc));
        this.iomcv.SuspendLayout();
        this.iomcw.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.iomcy)).BeginInit();
        this.iomdb.SuspendLayout();
        this.iomdc.SuspendLayout();
        this.SuspendLayout();
        // 
        // tabControl
        // 
        this.iomcv.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.OnTabSelectionChanged);
        this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
        // 
        // propGrid
        // 
        resources.ApplyResources(this.iomcx, "propGrid");
        // 
        // AudioModuleControl
        // 
        resources.ApplyResources(this, "$this");
        this.Name = "AudioModuleControl";
        this.iomcv.ResumeLayout(false);
        this.iomcw.ResumeLayout(false);
        this.iomcw.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.iomcy)).EndInit();
        this.iomdb.ResumeLayout(false);
        this.iomdc.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    #endregion
}
