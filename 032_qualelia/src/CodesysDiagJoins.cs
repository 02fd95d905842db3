// The module page a Codesys module's diagnostics page (qualelia.Driver.Controls.CodesysDiagControl) is
// shown on: the page (iomjl) registers the requests of its shown tabs again when the diagnostics page's
// tab changes, as the other module pages' diagnostics pages have it do (iomjl.ioml).
global using DiagnoseForm = iomjl;
// The diagnostics page's signal grid is the Codesys diagnostics grid (IOManager.CodesysReqEditControl.cs):
// SetModule fills its rows for the Codesys module (the visitor it reads), UpdateSignals puts the server's
// answer on them; its layout keeper is the grid layout keeper GridLayout, keyed by the module's Codesys version and kind.
global using CodesysSignalPanel = qualelia.Client.CodesysAnalyzerDiagGrid;
global using CodesysAnalyzerVisitor = qualelia.IoConfiguration.CCodesysModuleConfig;
global using GridDiagramVisitor = qualelia.IoConfiguration.GridLayout;
using qualelia.IoConfiguration;

public static class CodesysDiagJoins
{
    extension(iomjl page)
    {
        public void OnTabSelectionChanged() => page.ioml();
    }

    extension(qualelia.Client.CodesysAnalyzerDiagGrid grid)
    {
        internal void SetModule(IoModule module, bool digital)
        {
            if (module is CCodesysModuleConfig codesys)
                grid.FillNewData(codesys, digital);
        }

        internal void UpdateSignals(CCodesysSignalInfo[] signals) => grid.SetSignals(signals);
    }

    extension(CCodesysModuleConfig module)
    {
        /// <summary>The Codesys version the module's PLC talks (2 or 3).</summary>
        public int Version => module.CodesysConfig.IsV2 ? 2 : 3;
    }

    extension(qualelia.IoConfiguration.GridLayout layout)
    {
        public string Diagram => layout.Tag;
        public void StopEdit() => layout.Dispose();
        public void FillNewData() => layout.ReadValues();
    }
}
