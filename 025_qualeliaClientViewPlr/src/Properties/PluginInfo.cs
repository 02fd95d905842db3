using qualelia.Client.View;

// The client's ViewPluginManager finds the plug-in class of Plugins/View.Plr.dll through this attribute.
[assembly: ViewPluginClass(typeof(qualelia.Client.View.Plr.PlrViewPlugin))]
