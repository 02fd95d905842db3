/*
 * Adds a Diagnostics tab, holding an ENIPDiagnoseControl, to the iomjl tabs and routes diagnose
 * work to it while it is selected. iomag keeps the tab as the last page. iomar and iomac hand
 * requests and results to the control instead of the base while the tab is selected. Switching
 * into or out of the tab, or a page change inside the control, calls ioml.
 */
using qualelia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

internal class iomara : iomjl
{
  private qualelia.Controls.ENIPDiagnoseControl diagnosticsControl;
  private Crownwood.DotNetMagic.Controls.TabPage diagnosticsPage;

  public iomara()
  {
    this.diagnosticsControl = new qualelia.Controls.ENIPDiagnoseControl();
    this.diagnosticsControl.DiagnosePageChanged += new EventHandler(this.DiagnosticsControl_Changed);
    this.iomdd.iomc = false;
    this.iomde.iomc = false;
    this.iomcv.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.OnTabSelectionChanged);
  }

  protected override void iomag(bool refresh)
  {
    base.iomag(refresh);
    // The page is created on the first call; later calls move it back to the end if it is no
    // longer last.
    if (this.diagnosticsPage == null)
    {
      this.diagnosticsPage = new Crownwood.DotNetMagic.Controls.TabPage(global::iomf.ioma("Diagnostics"), (Control) this.diagnosticsControl, this.iomcv.ImageList, 56);
      this.iomcv.TabPages.Add(this.diagnosticsPage);
    }
    else
    {
      if (this.iomcv.TabPages.IndexOf(this.diagnosticsPage) == ((CollectionBase) this.iomcv.TabPages).Count - 1)
        return;
      this.iomcv.TabPages.Remove(this.diagnosticsPage);
      this.iomcv.TabPages.Add(this.diagnosticsPage);
    }
  }

  public override void iomax(object item, object owner)
  {
    base.iomax(item, owner);
    iocals signal = item as iocals;
    iomjp.ape.iomhe(this.iomcz.Links[0].ioch as iocwt);
    // Items that are not an iocals, or whose ioca is not an iocem, pass null to the control.
    this.diagnosticsControl.ioma(signal?.ioca as iocem);
  }

  protected override void iomar(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int requestId)
  {
    if (this.diagnosticsPage != null && this.diagnosticsPage.Selected)
      this.diagnosticsControl.ioma(provider, requests, ref requestId);
    else
      base.iomar(provider, requests, ref requestId);
  }

  public override void iomac(string source, int requestId, object[] results)
  {
    // Results whose id differs from iomdh are dropped before either path sees them.
    if (requestId != this.iomdh)
      return;
    if (this.diagnosticsPage != null && this.diagnosticsPage.Selected)
      this.diagnosticsControl.ioma(results);
    else
      base.iomac(source, requestId, results);
  }

  protected virtual void OnTabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl tabControl, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
  {
    // Tab changes that neither leave nor enter the diagnostics page are ignored.
    if (this.DesignMode || oldPage != this.diagnosticsPage && newPage != this.diagnosticsPage)
      return;
    this.ioml();
  }

  private void DiagnosticsControl_Changed(object sender, EventArgs e)
  {
    this.ioml();
  }
}
