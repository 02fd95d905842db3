// View.cs (namespace qualelia.View) imports both qualelia.View.GraphMan and qualelia.View.Utility; it means GraphMan's node.
global using PrintPropertiesNode = qualelia.View.GraphMan.PrintPropertiesNode;
// PrefPrint.cs names the print colour purposes through an alias (Client.ColorPurpose.GridLines): the purposes' other names.
global using static qualelia.Client.View.ColorPurposeNames;
