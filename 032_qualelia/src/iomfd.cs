/*
 * Extends the sub-module control with a separate grid for status signals and, when restricted,
 * limits what can be edited. The constructor splits the signals by the IsStatusSignal filter
 * between iomde and statusGrid. In restricted mode it also hooks signal-type callbacks and an
 * analog editor guard. Each call to iomag adds or removes the status tab, depending on whether the
 * module reports status signals. Most overrides run the base logic first and then repeat the same
 * operation on statusGrid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Text;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using System.Resources;

class iomfd : qualelia.Client.IoManager.PaduSitSubModuleControl
{
    System.ComponentModel.IContainer components;
    Crownwood.DotNetMagic.Controls.TabPage statusTab;
    z statusGrid;
    /// <summary>
    /// restricted is fixed at construction. statusCellHandlerAttached records whether iono is
    /// subscribed to statusGrid.iomm, so ionp changes the subscription only when permission
    /// changes.
    /// </summary>
    bool restricted, statusCellHandlerAttached;

    public iomfd(bool restrict)
    {
        InitializeComponent();

        restricted = restrict;

        // Excluding status signals here keeps each signal in exactly one of the digital and status
        // grids.
        string digitalFilter = "[IsStatusSignal] = false";

        iomde.iome(digitalFilter);

        statusTab = new Crownwood.DotNetMagic.Controls.TabPage();
        statusTab.Title = global::iomf.ioma("Status");
        statusTab.ImageIndex = 1;
        statusGrid = ionf(true);
        statusGrid.Dock = DockStyle.Fill;
        statusTab.Controls.Add(statusGrid);

        statusGrid.iomf += new EventHandler<iomcl>(ionm);

        string statusFilter = "[IsStatusSignal] = true";

        statusGrid.iome(statusFilter);

        // The type callbacks return a type only while iomdf equals iocahb.ioca, and null
        // otherwise.
        if (restrict)
        {
            iomde.ioma += new z.aa(GetDigitalSignalType);
            statusGrid.ioma += new z.aa(GetDigitalSignalType);
            iomdd.ioma += new z.aa(GetAnalogSignalType);

            iomdd.iomb.ShowingEditor += new System.ComponentModel.CancelEventHandler(OnAnalogShowingEditor);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (statusGrid != null)
                statusGrid.Dispose();

            // The tab is disposed here only while it is detached. A tab still hosted in the tab
            // control has a Parent and is skipped.
            if (statusTab != null && statusTab.Parent == null)
                statusTab.Dispose();

            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    void InitializeComponent()
    {
        System.Resources.ResourceManager resources = 
            new System.Resources.ResourceManager(
                typeof(qualelia.Client.IoManager.PaduSitSubModuleControl));
        this.iomcv.SuspendLayout();
        this.iomcw.SuspendLayout();
        this.iomdb.SuspendLayout();
        this.iomdc.SuspendLayout();
        this.SuspendLayout();
        // 
        // tabControl1
        // 
        this.iomcv.Name = "tabControl1";
        this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
        // 
        // modTab
        // 
        this.iomcw.Name = "modTab";
        this.iomcw.Title = resources.GetString("modTab.Title");
        // 
        // propGrid
        // 
        this.iomcx.Name = "propGrid";
        this.iomcy.Name = "pictureBox1";
        // 
        // analogTab
        // 
        this.iomdb.Name = "analogTab";
        this.iomdb.Title = resources.GetString("analogTab.Title");
        // 
        // digitalTab
        // 
        this.iomdc.Name = "digitalTab";
        this.iomdc.Title = resources.GetString("digitalTab.Title");
        // 
        // analogGrid
        // 
        this.iomdd.Name = "analogGrid";
        // 
        // digitalGrid
        // 
        this.iomde.Name = "digitalGrid";
        // 
        // PaduSitSubModuleControl
        // 
        this.AutoScroll = (bool)resources.GetObject("$this.AutoScroll");
        this.AutoScrollMargin = (System.Drawing.Size)resources.GetObject("$this.AutoScrollMargin");
        this.AutoScrollMinSize = (System.Drawing.Size)resources.GetObject("$this.AutoScrollMinSize");
        this.BackgroundImage = (System.Drawing.Image)resources.GetObject("$this.BackgroundImage");
        this.Enabled = (bool)resources.GetObject("$this.Enabled");
        this.Font = (System.Drawing.Font)resources.GetObject("$this.Font");
        this.ImeMode = (System.Windows.Forms.ImeMode)resources.GetObject("$this.ImeMode");
        this.Location = (System.Drawing.Point)resources.GetObject("$this.Location");
        this.Name = "PaduSitSubModuleControl";
        this.RightToLeft = (System.Windows.Forms.RightToLeft)resources.GetObject("$this.RightToLeft");
        this.Size = (System.Drawing.Size)resources.GetObject("$this.Size");
        this.iomcv.ResumeLayout(false);
        this.iomcw.ResumeLayout(false);
        this.iomdb.ResumeLayout(false);
        this.iomdc.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    protected virtual void ionm(object sender, iomcl e)
    {
        iombh(sender, e);

        // After the base handling, the two debounce field names are passed to e.ioma.ioma. These
        // are the same columns that iono marks in restricted mode.
        e.ioma.ioma("DebounceFilterAsString");
        e.ioma.ioma("DebounceTime");
    }

    Type GetDigitalSignalType(object sender)
    {
        if (iomdf == iocahb.ioca)
        {
            return typeof(iocapw);
        }

        return null;
    }

    Type GetAnalogSignalType(object sender)
    {
        if (iomdf == iocahb.ioca)
        {
            return typeof(iocbap);
        }

        return null;
    }

    protected override bool ionn(bool value)
    {
        if (!restricted)
            return base.ionn(value);

        // Restricted mode grants permission only when value is true, iomcz is set and iomdf equals
        // iocahb.ioca. For example, ionn(true) with iomcz null returns false.
        return value && iomcz != null && iomdf == iocahb.ioca;
    }

    protected override void iono(DevExpress.XtraGrid.Views.Grid.GridView view, iombz e)
    {
        if (!restricted)
        {
            base.iono(view, e);
            return;
        }

        // In restricted mode the base is not called. e.ioma is set true only for the two debounce
        // columns on rows that are iocawh, and every other cell leaves e untouched.
        if (e.iomc != null)
        {
            if (e.iomc.FieldName == "DebounceFilterAsString" ||
                e.iomc.FieldName == "DebounceTime")
            {
                if ((view.GetRow(e.iomb) as iocawh) != null)
                {
                    e.ioma = true;
                }
            }
        }
    }

    void OnAnalogShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
    {
        if (restricted)
        {
            iocawd signal = iomdd.iomb.GetRow(iomdd.iomb.FocusedRowHandle) as iocawd;

            if (signal != null)
            {
                // In restricted mode, the Active column of signal number 0 cannot be edited.
                if (signal.Id.SignalNr == 0 &&
                    iomdd.iomb.FocusedColumn.FieldName == "Active")
                {
                    e.Cancel = true;
                }
            }
        }
    }

    protected override void iomae(object sender, PropertyValueChangedEventArgs e)
    {
        base.iomae(sender, e);

        // Toggling debug signals refreshes all three grids and then rebuilds the tabs through the
        // parameterless iomag.
        if (e.ChangedItem.PropertyDescriptor.Name == "ShowDebugSignals")
        {
            iomdd.iombw();
            iomde.iombw();
            statusGrid.iombw();
            iomag();
        }
    }

    protected override void iomag(bool value)
    {
        base.iomag(value);

        iocaoo module = iomcz as iocaoo;

        if (module == null)
            return;

        // The status tab is shown only when the module reports at least one status signal. It goes
        // to index 3 when there are more than three tabs; with 5 tabs it becomes the fourth, and
        // with 2 it is appended as the third.
        if (module.ioca(iomdf, value, true).Length > 0)
        {
            if (!iomcv.TabPages.Contains(statusTab))
            {
                if (iomcv.TabPages.Count > 3)
                    iomcv.TabPages.Insert(3, statusTab);
                else
                    iomcv.TabPages.Add(statusTab);
            }

            statusGrid.iombv(iomcz, false, value, iomdf);
        }
        else
        {
            if (iomcv.TabPages.Contains(statusTab))
                iomcv.TabPages.Remove(statusTab);
        }
        // Runs after the status tab change so the analog tab is removed last.
        iomb();
    }

    public void iomb()
    {
        iocavx module = iomcz as iocavx;

        if (module == null)
        {
            return;
        }

        // The analog tab is removed when debug signals are hidden, but nothing here adds it back.
        // Modules that are not iocavx leave the tabs unchanged.
        if (!module.ShowDebugSignals)
        {
            int index = iomcv.TabPages.IndexOf(iomdb);
            if (index >= 0)
                iomcv.TabPages.RemoveAt(index);
        }
    }

    protected override void iomah(iocals module, iocarf oldValue, iocarf newValue)
    {
        base.iomah(module, oldValue, newValue);

        // The status grid is refreshed only when one side of the change is null.
        if (oldValue == null || newValue == null)
        {
            if (statusGrid != null)
                statusGrid.iombw();
        }
    }

    public override void iomax(object first, object second)
    {
        base.iomax(first, second);
    }

    public override void iomay()
    {
        if (statusGrid != null)
        {
            // Any pending status-cell edit is committed before the base runs.
            statusGrid.iomb.CloseEditor();
            statusGrid.iomb.UpdateCurrentRow();
        }

        base.iomay();
    }

    protected override void ionp()
    {
        base.ionp();

        // The flag flips only when it disagrees with ionn(true). This keeps subscriptions and
        // unsubscriptions balanced, so iono is never attached twice.
        if (statusGrid != null && statusGrid.iomb != null &&
            statusCellHandlerAttached != ionn(true))
        {
            statusCellHandlerAttached = !statusCellHandlerAttached;
            if (statusCellHandlerAttached)
                statusGrid.iomm += new z.af(iono);
            else
                statusGrid.iomm -= new z.af(iono);
        }
    }

    public override void iomai()
    {
        base.iomai();
        if (statusGrid != null)
            statusGrid.iombw();
    }

    public override void iong()
    {
        base.iong();
        if (statusGrid != null)
            statusGrid.iomg();
    }

    protected override void iomaj()
    {
        base.iomaj();
        // The status grid is refreshed only while its tab is the selected one.
        if (iomcv.SelectedTab == statusTab)
            statusGrid.iombx();
    }

    public override void iomak(iocbao signal)
    {
        if (!signal.IsStatusSignal)
        {
            base.iomak(signal);
            return;
        }

        // Status signals are located in the status grid only when its tab is present, and are
        // otherwise ignored.
        if (iomcv.TabPages.Contains(statusTab))
        {
            iomcv.SelectedTab = statusTab;
            statusGrid.iombn(signal);
        }

    }

    public override void Copy()
    {
        base.Copy();
        // Copy and Paste also act on the status grid, but only while its tab is selected.
        if (statusTab != null && statusTab.Selected)
        {
            statusGrid.Copy(false);
        }
    }

    public override void Paste()
    {
        base.Paste();
        if (statusTab != null && statusTab.Selected)
        {
            statusGrid.Paste();
        }
    }


}
