/*
 * Adds a Diagnostics tab, holding an iomxc control, to the iomjl device editor and keeps that tab
 * last in iomcv. Diagnostic data goes into the control only while the tab is selected. Otherwise
 * the provider's requests are cleared. Data arrives through ionl, through iomac, or through a
 * selection change, which pulls a provider from iomjp.ape.iomhb(false). Three property names are
 * handled by calling iong instead of the base handler. iomaz appends suffixes to info.wt from the
 * iocakt settings.
 */
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraTab;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace qualelia.Client
{
    internal class ModbusDeviceControl : iomjl
    {
        protected iomxc diagControl;
        /// <summary>
        /// Created on the first iomag call and null before it; iomac and UpdateDiagnostics read its
        /// Selected flag, so they rely on iomag having run.
        /// </summary>
        private Crownwood.DotNetMagic.Controls.TabPage diagTab;

        public ModbusDeviceControl()
        {
            diagControl = new iomxc();
            diagControl.Dock = DockStyle.Fill;
            // The first tab is selected before the handler is attached, so this initial selection
            // cannot trigger UpdateDiagnostics.
            iomcv.SelectedIndex = 0;
            iomcv.SelectionChanged += new SelectTabHandler(this.OnTabSelectionChanged);
            this.AutoScaleMode = AutoScaleMode.None;
        }

        /// <summary>
        /// Calls base first, then makes sure the diagnostics tab exists and is the last tab: the
        /// first call creates it with image 56, and later calls move it back to the end if it is
        /// elsewhere.
        /// </summary>
        protected override void iomag(bool isReadOnly)
        {
            base.iomag(isReadOnly);
            if (diagTab == null)
            {
                diagTab = new Crownwood.DotNetMagic.Controls.TabPage(global::iomf.ioma("Diagnostics"), diagControl, iomcv.ImageList, 56);
                iomcv.TabPages.Add(diagTab);
            }
            else if (iomcv.TabPages.IndexOf(diagTab) != iomcv.TabPages.Count - 1)
            {
                // Removing and re-adding the same page is how it is moved to the end.
                iomcv.TabPages.Remove(diagTab);
                iomcv.TabPages.Add(diagTab);
            }
        }

        protected void OnTabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldTab, Crownwood.DotNetMagic.Controls.TabPage newTab)
        {
            // Any selection change triggers a refresh; UpdateDiagnostics then feeds the control or
            // clears requests depending on whether the diagnostics tab is the selected one.
            if (newTab != null)
                UpdateDiagnostics();
        }

        public override void iomax(object prjnode, object devnode)
        {
            base.iomax(prjnode, devnode);
            // After base has taken the project and device nodes, the diagnostics control receives
            // iomcz and iomdf.
            diagControl.ioma(iomcz, iomdf);
        }

        public override void ionl(qualelia.IDiagnoseProvider diag)
        {
            UpdateDiagnostics(diag);
        }

        public override void iomac(string fieldname, int address, object[] values)
        {
            // Field values are only passed on while the diagnostics tab is visible; otherwise they
            // are dropped.
            if (diagTab.Selected)
            {
                diagControl.ioma(fieldname, address, values);
            }
        }

        protected void UpdateDiagnostics()
        {
            qualelia.IDiagnoseProvider diag = iomjp.ape.iomhb(false);
            UpdateDiagnostics(diag);
        }

        protected void UpdateDiagnostics(qualelia.IDiagnoseProvider diag)
        {
            // Does nothing without a provider, without iomcz, or when iomcz.ioca() returns true.
            if (diag == null || iomcz == null || iomcz.ioca())
                return;
            // Any exception thrown while feeding the control or clearing requests is caught and
            // discarded below.
            try
            {
                if (diagTab.Selected)
                {
                    diagControl.ioma(diag);
                }
                else
                {
                    diag.ClearRequests();
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void iomae(object s, PropertyValueChangedEventArgs e)
        {
            // Changes to these three properties are routed to iong; every other property change
            // goes to the base handler.
            if (e.ChangedItem.PropertyDescriptor.Name == "ShowOneBased" || e.ChangedItem.PropertyDescriptor.Name == "CoilType" || e.ChangedItem.PropertyDescriptor.Name == "OutputCoilType")
            {
                iong();
            }
            else
            {
                base.iomae(s, e);
            }
        }

        protected override void iomaz(iomcm info, iocahb swapMode, bool modbusReadAccess)
        {
            // Base fills info first, then suffixes are appended to info.wt; e.g. ShowOneBased set,
            // write access, InputAddress mode and CoilType HoldingRegister give
            // ".ShowOneBased.HoldingRegister".
            base.iomaz(info, swapMode, modbusReadAccess);
            // Relies on iomcz being an iocakt; the fields read below come from that cast.
            iocakt mbs = iomcz as iocakt;
            if (mbs.ShowOneBased)
            {
                info.wt += ".ShowOneBased";
            }
            if (!modbusReadAccess)
            {
                if (swapMode == iocahb.InputAddress)
                {
                    if (mbs.CoilType == qualelia.IoConfiguration.ModbusCoilType.HoldingRegister)
                        info.wt += ".HoldingRegister";
                } else if (swapMode == iocahb.OutputAddress)
                {
                    // Output mode adds the same ".HoldingRegister" suffix for both HoldingRegister
                    // and ReadWriteRegister, while input mode adds it only for HoldingRegister.
                    if (mbs.OutputCoilType == qualelia.IoConfiguration.ModbusCoilType.HoldingRegister 
                        || mbs.OutputCoilType == qualelia.IoConfiguration.ModbusCoilType.ReadWriteRegister)
                        info.wt += ".HoldingRegister";
                }
            }
        }
    }
}
