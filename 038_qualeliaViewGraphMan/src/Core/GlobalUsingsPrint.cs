// View.cs (namespace qualelia.View) imports both qualelia.View.GraphMan and qualelia.View.Utility; it means GraphMan's node.
global using PrintPropertiesNode = qualelia.View.GraphMan.PrintPropertiesNode;
