// The S7 symbol address books (iomads) are qualelia.Plugins.S7AdbClientBase (S7Client.cs names it so); its
// Calls.cs has the short names (ioma, ionw, efn, iomd, iocc, ioca) its callers use.
global using iomads = qualelia.Plugins.S7AdbClientBase;
