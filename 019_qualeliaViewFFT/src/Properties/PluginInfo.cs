using qualelia.Client.View;

// The client's ViewPluginManager finds the plug-in class of Plugins/View.FFT.dll through this attribute.
[assembly: ViewPluginClass(typeof(qualelia.View.FFT.ViewPlugin))]
