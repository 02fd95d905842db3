// The module controls of qualelia.Controls and qualelia.Module.* derive from the module control
// base of the I/O manager without importing its namespace.
global using ModuleControlBase = qualelia.Client.IoManager.ModuleControlBase;
