using qualelia.Client.View;

// The client's ViewPluginManager finds the plug-in class of Plugins/View.FlexibleDiagram.dll through this attribute.
[assembly: ViewPluginClass(typeof(FlexibleDiagram.FlexibleDiagramViewPlugin))]
