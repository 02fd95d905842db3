// Names that two imported namespaces both declare: the files of this assembly mean these.
global using XmlHelper = qualelia.View.Utility.XmlHelper;
global using Profiler = qualelia.View.Utility.Profiler;
global using Logger = qualelia.View.GraphMan.Logging.Logger;
