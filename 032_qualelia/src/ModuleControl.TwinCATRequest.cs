// The module page's hooks under the names the TwinCAT request module page (TwinCATRequestModuleControl) calls.
public partial class ModuleControl
{
    /// <summary>The module's name or state changed: the main window shows the module anew.</summary>
    protected void updateModule(iocalv module) => iomba(module);

    /// <summary>The signals changed: the grids read them again (reload) or show them anew.</summary>
    protected void fillEditControl(bool reload) => iomm(reload);
}
