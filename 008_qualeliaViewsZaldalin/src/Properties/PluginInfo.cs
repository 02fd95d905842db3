using qualelia.Client.View;

// The client's ViewPluginManager finds the plug-in class of Plugins/View.Zaldalin.dll through this attribute.
[assembly: ViewPluginClass(typeof(qualelia.Views.Zaldalin.ViewPlugin))]
