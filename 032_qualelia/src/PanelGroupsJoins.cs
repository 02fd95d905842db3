// The groups panel (qualelia/Manager/PanelGroups.cs) names the main window's classes by readable names:
// the signal group (iocaaw), what generated it (iocaav), an analysis module (iocalv) and the main
// window as the tree handler (iomjp, see iomjp.TreeHandler.cs).
global using MainNodeGroupsAdd = iocaaw;
global using SignalGroupExpression = iocaav;
global using MainNodeAnalysis = iocalv;
global using TreeHandler = iomjp;
