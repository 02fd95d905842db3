/*
 * Adds a Diagnostics tab to the iomalw slave view and passes diagnose requests and slave status on
 * to an iomalp control, but only while that tab is selected. iotq must build the iomalp control
 * before iomag runs, because iomag wraps that control's ioma in the tab. Status updates are
 * filtered to the slave whose ID equals iomdh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Utility;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

internal class EtherCatSlaveControl : iomalw
{
    protected iomalp diagnosticsControl;
    protected TabPage diagnosticsTab;
    
    public EtherCatSlaveControl()
        : base()
    {
        
    }

    protected override void iotq()
    {
        iomii = true;
        iomfa = new iomaln();
        // Built here so that iomag can wrap its ioma in the tab; if diagnosticsControl were still
        // null, iomag would throw.
        diagnosticsControl = new iomalp(this);
        diagnosticsControl.ioma.Dock = DockStyle.Fill;
    }

    /// <summary>
    /// Return DisplayForm, creates if necessary
    /// </summary>
    public override iomalt iooi()
    {
        if (iombp == null)
        {
            iombp = new iomalt(this);
            // The first creation places the form 10 pixels right of and below the parent form.
            iombp.Location = ParentForm.Location + new Size(10, 10);
            iombp.Disposed += ioma;
            iomjp.ape.AddOwnedForm(iombp);
        }
        // This is reassigned on every call, not only on creation, so the returned form always
        // carries iomfa's current ionj.
        iombp.iomb = iomfa.ionj;
        return iombp;
    }

    protected override void iomag(bool visible)
    {
        base.iomag(visible);
       
        // The first call creates and appends the tab, and later calls reuse it.
        if(diagnosticsTab == null)
        {
            diagnosticsTab = new TabPage(iomf.ioma("Diagnostics"), diagnosticsControl.ioma, iomcv.ImageList, 56);
            iomcv.TabPages.Add(diagnosticsTab);
        }
        else
        {
            //ensure 'Diagnostics'-Tab is the last one
            if (iomcv.TabPages.IndexOf(diagnosticsTab) != iomcv.TabPages.Count - 1)
            {
                // Removing and re-adding the same page moves it to the end without building a new
                // one.
                iomcv.TabPages.Remove(diagnosticsTab);
                iomcv.TabPages.Add(diagnosticsTab);
            }
        }
    }
    public override void iomax(object previous,object next)
    {
        base.iomax(previous,next);
        // Only an iocals previous object hands its ioca to the diagnostics control; null or any
        // other type is ignored.
        iocals idPrev = previous as iocals;
        if (idPrev != null)
            diagnosticsControl.ioma(idPrev.ioca);
    }

    protected override void iomar(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int index)
    {
        // While the tab is hidden, nothing is forwarded and index is left unchanged.
        if (diagnosticsTab != null && diagnosticsTab.Selected)
            diagnosticsControl.ioma(provider, requests, ref index);
    }

    public override void iomac(string portName,int slaveID, object[] status)
    {
        // Status for other slaves is dropped; for example, slaveID 3 with iomdh 5 returns here.
        if(slaveID != iomdh)
            return;

        if (diagnosticsTab != null && diagnosticsTab.Selected)
            diagnosticsControl.ioma(status);
    }
}
