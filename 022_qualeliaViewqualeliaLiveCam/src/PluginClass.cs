using qualelia.Client.View;

[assembly: ViewPluginClass(typeof(qualelia.View.qualeliaLiveCam.CamViewPlugin))]
