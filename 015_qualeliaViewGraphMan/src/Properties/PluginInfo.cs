using qualelia.Client.View;

// The client's ViewPluginManager finds the plug-in classes of Plugins/View.GraphMan.dll through these attributes:
// the live graph manager and the offline one (files).
[assembly: ViewPluginClass(typeof(qualelia.View.GraphManViewPlugin))]
[assembly: ViewPluginClass(typeof(qualelia.View.GraphMan.OfflineGraphManagerPlugin))]
