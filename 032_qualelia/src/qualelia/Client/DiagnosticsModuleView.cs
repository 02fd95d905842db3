/*
 * Adds a diagnostics tab to the module view and feeds it while that tab is visible. The
 * constructor builds the control through an overridable factory and subscribes to tab changes.
 * iomag later creates the tab page once, and only if a control exists. Requests from iomar and
 * values from iomac reach the control only while its tab is selected, and values whose handle
 * differs from iomdh are dropped.
 */
using Crownwood.DotNetMagic.Controls;
using System.Collections.Generic;

namespace qualelia.Client
{
    class DiagnosticsModuleView : iomjl
    {
        protected DeviceDiagnosticsControl diagnosticsControl;
        protected TabPage diagnosticsTab;
        public DiagnosticsModuleView()
        {
            // This runs before any tab exists, so an override that leaves the control null also
            // means no diagnostics tab is ever added.
            CreateDiagnosticsControl();

            iomdd.iomc = false;
            iomde.iomc = false;

            iomcv.SelectionChanged += OnTabSelectionChanged;
        }

        public override void iomax(object sender, object e)
        {
            base.iomax(sender, e);
            iomjp.ape.iomhe(iomcz.Links[0].ioch as iocwt);
        }

        public override void iomay()
        {
            base.iomay();
            if (diagnosticsControl != null)
                diagnosticsControl.ioma();
        }

        protected virtual void CreateDiagnosticsControl()
        {
            diagnosticsControl = new DeviceDiagnosticsControl();
        }

        protected virtual void OnTabSelectionChanged(TabControl sender, TabPage previous, TabPage selected)
        {
            if (DesignMode) return;

            if (diagnosticsControl != null)
            {
                // Both switching onto and switching away from the diagnostics tab call ioml, so
                // leaving the tab matters as much as entering it.
                if (selected == diagnosticsTab || previous == diagnosticsTab)
                {
                    ioml();
                }
            }
        }

        protected override void iomag(bool active)
        {
            base.iomag(active);
            if (diagnosticsTab == null && diagnosticsControl != null)
            {
                diagnosticsTab = new TabPage(global::iomf.ioma("Diagnostics"), diagnosticsControl, iomcv.ImageList, 56);
                iomcv.TabPages.Add(diagnosticsTab);
            }
        }

        protected override void iomar(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int handle)
        {
            base.iomar(provider, requests, ref handle);

            // The tab is only created when a control exists, so a non-null tab means the control
            // is not null here.
            if (diagnosticsTab != null && diagnosticsTab.Selected)
            {
                diagnosticsControl.ioma(requests, iomcz, provider as IDiagnoseProvider3);
            }

        }

        public override void iomac(string json, int handle, object[] values)
        {
            if (iomdh != handle)
                return;

            base.iomac(json, handle, values);

            if (diagnosticsTab != null && diagnosticsTab.Selected)
            {
                diagnosticsControl.ioma(values);
            }
        }
   }
}
