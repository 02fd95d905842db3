using System.Collections.Generic;
using qualelia.IoConfiguration;

/// <summary>
/// The configuration's diagnostic objects (032 PNDiagARControl's "Create diag"): an object of a kind made by
/// CreateIOObject, and the list of all objects added to the configuration's modules.
/// </summary>
public partial class iocagx
{
    public List<object> AllIOObjects { get; } = new List<object>();

    /// <summary>A new object of the kind (CPNDEVICE: a diagnostic PROFINET device); null for other kinds.</summary>
    public object CreateIOObject(ModuleType kind)
    {
        return kind == ModuleType.CPNDEVICE ? new CPNDevice() : null;
    }
}
