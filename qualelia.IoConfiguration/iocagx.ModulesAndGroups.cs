using System.Collections.Generic;
using qualelia.IoConfiguration;

// The configuration as the DTBox address book page (IoConfigVersion) reads it: its modules (and a module by number, GetModule).
public partial class iocagx
{
    public IEnumerable<IoModule> ModulesAndGroups { get { return Modules; } }
}
