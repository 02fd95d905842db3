// MainForm, IOManagerMainForm, IoConfigMainForm and ConfigurationWindow2 are the readable names of the I/O manager's main
// window iomjp (its readable members are in iomjp.ReadableMembers.cs).
global using MainForm = iomjp;
global using IOManagerMainForm = iomjp;
global using IoConfigMainForm = iomjp;
global using ConfigurationWindow2 = iomjp;
