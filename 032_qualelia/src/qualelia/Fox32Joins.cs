// Names the fibre-optic (Fox32) module and link pages (Fox32ModuleControl, Fox32LinkControl) use for what the
// I/O manager holds under others: a settings panel loaded with its tree node's object and applied is a page
// of the window (iomid), one asking for and taking diagnose answers an iomih; the module they edit is the
// configuration's module (iocalv), each of its links (iocals) with its physical address (phys) and the
// interface it is assigned to (ParentInterface: a Fox32Net interface is a CFox32Device).
global using IModuleSettingsPanel = iomid;
global using ISupportModuleDiagnostics = iomih;
global using CEthercatModuleCloneable = iocalv;

using qualelia.IoConfiguration;

public static class Fox32Joins
{
    extension(iocals link)
    {
        public PhysId phys => link.iocj;

        public iocarg ParentInterface => link.ioch?.iocax;
    }
}

// The namespaces the module page imports; what it uses from them is joined above.
namespace qualelia.DataTreeCtrl.ProjectEditing { internal static class NamespaceMarker { } }
namespace qualelia.Client.Helpers { internal static class NamespaceMarker { } }
