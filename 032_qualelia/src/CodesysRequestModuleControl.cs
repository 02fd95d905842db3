/*
 * Builds an iomyo handler and a CodesysDiagnoseSymbols page in ObjInit. When the handler raises
 * ioma, OnItemManagerChanged renames the request configuration if needed, passes it to iomh and
 * drops the analog selector. ionk forwards the read-only state to the handler.
 */
using System;

internal class CodesysRequestModuleControl : qualelia.Client.CodesysAnalyzerModuleControl {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    public CodesysRequestModuleControl()
    {
        InitializeComponent();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CodesysRequestModuleControl));
        this.SuspendLayout();
        // 
        // CodesysRequestModuleControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.Name = "CodesysRequestModuleControl";
        this.ResumeLayout(false);
    }

    #endregion

    protected override void ObjInit()
    {
        var mgr = new iomyo();
        // Subscribing here routes every later ioma event from this handler to
        // OnItemManagerChanged.
        mgr.ioma += this.OnItemManagerChanged;
        this.m_handler = mgr;
        this.m_diagPanelTabPage = new CodesysDiagnoseSymbols((iomjl)this);
    }

    public override void iomax(object stID, object device)
    {
        base.iomax(stID, device);
    }

    public override void iomay()
    {
        base.iomay();
    }

    private void OnItemManagerChanged(object sender, EventArgs e)
    {
        var requestConfig = this.iomcz as iocps;
        // The change flag is read before m_handler.ioqy() runs, so the rename below uses the state
        // from before that call.
        bool haveChanged = ((iocalv)requestConfig).ioca();
        this.m_handler.ioqy();

        if (haveChanged)
        {
            ((iocalv) requestConfig).Name = requestConfig.ReqInstance;
            // The name is copied from ReqInstance before iomh receives the configuration.
            iomh((iocalv)requestConfig);
        }

        // Runs whether or not anything changed.
        DestroyAnalogSelector();
    }

    protected override void ionk()
    {
        base.ionk();
        // Runs after base.ionk() and passes the current IsReadOnly of iomcz to the handler.
        this.m_handler.ioqz(this.iomcz.IsReadOnly);
    }
}
