// 013's copies of the client's about dialog and toolstrip renderer, linked into 033 (013_qualelia/src/qualelia/Client/
// AboutForm*.cs, AppThemeRenderer.cs, 013_qualelia/src/qualelia/Client/AppThemeColorTable.cs), under the names 033's callers use:
// 013's server manager is 033's ibaau (013's AppThemeRenderer is 033's CToolstripRenderer: ToolstripRenderer.cs).
global using cytaRioServerManager = ibaau;
