// Stand-in for Crownwood.DotNetMagic.Common.VisualStyle and the plain splitter of Crownwood.DotNetMagic.Controls:
// own code written from the callers in this tree.
namespace Crownwood.DotNetMagic.Common
{
    /// <summary>Look of the tab controls, tabbed groups and docking windows.</summary>
    public enum VisualStyle { IDE, Plain, Office, XP, IDE2005, Office2003, Office2007, Office2007Blue }
}

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>A splitter; the callers only name the type.</summary>
    public class CollapsibleSplitter : System.Windows.Forms.Splitter { }
}
