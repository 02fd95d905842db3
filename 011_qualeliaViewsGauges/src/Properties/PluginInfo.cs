using qualelia.Client.View;

// The client's ViewPluginManager finds the plug-in class of Plugins/View.Gauges.dll through this attribute.
[assembly: ViewPluginClass(typeof(qualelia.Views.Gauges.GaugePlugin))]
