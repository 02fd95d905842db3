// The column layout a module page gives its signal grid, under the name the Simadyn data module page
// (qualelia/Client/IoManager/Simadyn/SDDataModuleControl.cs) overrides its hook with: its Text is the grid's help
// topic (wt), which the page's base names after the module type and the kind of channel.
global using ResetPanel = iomcm;

public partial class iomcm
{
    /// <summary>The help topic of the grid (wt).</summary>
    public string Text
    {
        get { return this.wt; }
        set { this.wt = value; }
    }
}
