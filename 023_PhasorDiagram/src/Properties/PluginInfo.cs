using qualelia.Client.View;

// The client's ViewPluginManager finds the plug-in class of Plugins/View.PhasorDiagram.dll through this attribute.
[assembly: ViewPluginClass(typeof(PhasorDiagram.PhasorViewPlugin))]
