// The X-Pact advanced address book manager (iomtt) under the name the CPU page uses, and what it resolves
// the CPU's data interfaces against: the I/O configuration the window edits, whose PC interfaces they name.
global using XPAdvDatabaseManager = iomtt;
global using XPAdvDatabaseParser = iocagx;

internal partial class iomtt
{
    public iocagx Parser => iomjp.ape?.IoConfig;
}
