// What an export of the I/O configuration holds (the export menu's choices).
public enum iocagu
{
    All = 0,
    InspectraProfiles = 1,
    IOModules = 2,
    ModuleGroups = 3,
    Modules = 2, // the module export, as the menu names it IOModules
}
