// Namespaces the PROFINET and EtherNet/IP diagnostic pages import that hold none of the types they use (markers).
namespace qualelia.Processing.Gui.Controls { }
