// UcoModuleControl.cs imports the namespace qualeliaCCPlayer, which no file of the tree fills;
// a namespace only exists with a type in it, so this marker keeps that using valid.
namespace qualeliaCCPlayer
{
    internal static class NamespaceMarker
    {
    }
}

// ImageMan.cs and ImageManDiagList.cs import qualelia.FileSystemWatcherWithSuspend, which no file of the tree fills.
namespace qualelia.FileSystemWatcherWithSuspend
{
    internal static class NamespaceMarker
    {
    }
}

// iomit.cs imports qualelia.Data.Dgm512, which no file of the tree fills.
namespace qualelia.Data.Dgm512
{
    internal static class NamespaceMarker
    {
    }
}

// PVICustomLine.cs, SDCpuDiagForm.cs, SDDataModuleControl.cs and SDCpuEditForm.cs import qualelia.Client.IoManager.Properties, which no file of the tree fills.
namespace qualelia.Client.IoManager.Properties
{
    internal static class NamespaceMarker
    {
    }
}

// PcLinkModuleControlBase.cs and PcLinkSymbolModuleControl.cs import qualelia.XML, qualelia.BLL,
// qualelia.Client.RemoteConfigPermission, qualelia.Diagview.Devices, Utility and qualelia.Client.Diagview,
// which no file of the tree fills.
namespace qualelia.XML
{
    internal static class NamespaceMarker
    {
    }
}

namespace qualelia.BLL
{
    internal static class NamespaceMarker
    {
    }
}

namespace qualelia.Client.RemoteConfigPermission
{
    internal static class NamespaceMarker
    {
    }
}

namespace qualelia.Diagview.Devices
{
    internal static class NamespaceMarker
    {
    }
}

namespace Utility
{
    internal static class NamespaceMarker
    {
    }
}

namespace qualelia.Client.Diagview
{
    internal static class NamespaceMarker
    {
    }
}

// InspectraSignalGridAnalog.cs and InspectraSignalGridDigital.cs import qualelia.Client.Core.Client and
// qualelia.Client.Core.Client.Inspectra, which no file of the tree fills.
namespace qualelia.Client.Core.Client
{
    internal static class NamespaceMarker
    {
    }
}

namespace qualelia.Client.Core.Client.Inspectra
{
    internal static class NamespaceMarker
    {
    }
}

// MmcModuleControl.cs imports qualelia.Graphs, which no file of the tree fills.
namespace qualelia.Graphs
{
    internal static class NamespaceMarker
    {
    }
}

// SumCalcElement.cs imports qualelia.SignalTree, qualelia.Processing.Interfaces, .Management, .Cloning,
// .Journal.Columns, .Journal.Columns.LegacyJournalColumns, .Journal.SqlServer, qualelia.Utility.Vcs,
// qualelia.Utility.Compatibility and cytaRio.Shared.Algorithms, which no file of the tree fills.
namespace qualelia.SignalTree { internal static class NamespaceMarker { } }
namespace qualelia.Processing.Interfaces { internal static class NamespaceMarker { } }
namespace qualelia.Processing.Management { internal static class NamespaceMarker { } }
namespace qualelia.Processing.Cloning { internal static class NamespaceMarker { } }
namespace qualelia.Processing.Journal.Columns { internal static class NamespaceMarker { } }
namespace qualelia.Processing.Journal.Columns.LegacyJournalColumns { internal static class NamespaceMarker { } }
namespace qualelia.Processing.Journal.SqlServer { internal static class NamespaceMarker { } }
namespace qualelia.Utility.Vcs { internal static class NamespaceMarker { } }
namespace qualelia.Utility.Compatibility { internal static class NamespaceMarker { } }
namespace cytaRio.Shared.Algorithms { internal static class NamespaceMarker { } }

// Simadyn/SDDataModuleControl.cs imports qualelia.Client.Editors and qualelia.Client.Translations, which no file of the tree fills.
namespace qualelia.Client.Editors
{
    internal static class NamespaceMarker
    {
    }
}

namespace qualelia.Client.Translations
{
    internal static class NamespaceMarker
    {
    }
}

// XPAdv/XPAdvDataModuleControl.cs imports jallaNex.XPAdv, qualeliaClientIOControl, qualelia.CHPCiGenTool and
// qualelia.Utility.Grids, which no file of the tree fills.
namespace jallaNex.XPAdv { internal static class NamespaceMarker { } }
namespace qualeliaClientIOControl { internal static class NamespaceMarker { } }
namespace qualelia.CHPCiGenTool { internal static class NamespaceMarker { } }
namespace qualelia.Utility.Grids { internal static class NamespaceMarker { } }

// UcoModuleControl.cs imports qualeliaShared.ML, which no file of the tree fills.
namespace qualeliaShared.ML
{
    internal static class NamespaceMarker
    {
    }
}
// Imported by the Inspectra diagnostics tabs (qualelia/Controls/InspectraDiagnostics*.cs).
namespace qualelia.Processing.Calculations.Rendering { internal static class NamespaceMarker { } }
namespace cytaRio.Manager.Inspectra.Algorithms { internal static class NamespaceMarker { } }
