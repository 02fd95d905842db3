// 013's AppThemeRenderer, linked into 033 (013_qualelia/src/qualelia/Client/AppThemeRenderer.cs), is the
// toolstrip renderer 033's callers name CToolstripRenderer.
global using CToolstripRenderer = qualelia.Client.AppThemeRenderer;
