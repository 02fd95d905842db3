// The global time base dialog (qualelia.Client.GlobalTimebaseChangedForm) names a module of the configuration AnalogIn.
global using AnalogIn = iocalv;
