// The files import both qualelia.Utility (024, through 039) and qualelia.View.Utility; the XmlHelper they
// call is the view one (XmlWriter/XmlElement overloads).
global using XmlHelper = qualelia.View.Utility.XmlHelper;
// ItemText names its user strings as UserStrings.UI.UserString.
global using UserStrings = qualelia.View.Utility.UserStrings;
