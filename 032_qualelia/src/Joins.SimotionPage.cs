// Names the Simotion module page (qualelia/IOManager/Forms/SimotionModuleControl.cs) and its symbol cell
// (IoModuleSimotionSymbolGridEditor.cs) give classes the tree holds: its signal grids are the module page's
// grids z, its bordered link panel the add panel, the direction of its rows the configuration's iocahb.
global using IoSignalsControl = z;
global using ColorPanel = qualelia.Controls.AddPanel;
global using IoDirection = iocahb;

using qualelia.IoConfiguration;

/// <summary>The members the Simotion page calls on its grids and its module.</summary>
internal static class SimotionPageMembers
{
    extension(z grid)
    {
        /// <summary>The grid view of the signals.</summary>
        public DevExpress.XtraGrid.Views.Grid.GridView view => grid.iomb;

        /// <summary>The grid shows the analog signals.</summary>
        public bool IsAnalog => grid.ioma.Analog;

        /// <summary>Reads the module's signals again.</summary>
        public void FillIn() { grid.iombw(); }
    }

    extension(iocalv module)
    {
        /// <summary>A module of an interface of the configuration can be diagnosed through the server.</summary>
        public bool SupportsDiagnostics(iocagx config) => config != null && module.Links.Length > 0;

        /// <summary>The analog signals (all, or the active ones), in the order the page's grid lists them.</summary>
        public iocbap[] GetAnalogConfigRows(IoDirection direction, bool includeInactive) => module.iocj(iocahb.All, includeInactive);

        /// <summary>The digital signals (all, or the active ones), in the order the page's grid lists them.</summary>
        public iocbao[] GetDigitalConfigRows(IoDirection direction, bool includeInactive) => module.iocl(iocahb.Digital, includeInactive);
    }
}
