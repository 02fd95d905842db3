using qualelia.Client.View;

[assembly: ViewPluginClass(typeof(qualelia.Views.WebBrowser.BrowserPlugin))]
