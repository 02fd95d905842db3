using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A module of the presenters' configuration tree: its links (each CfgLink names it as its
    /// Module) and whether it is locked (a locked module takes no data).
    /// </summary>
    public partial class CfgModule : ModuleBase
    {
        public bool Locked { get; set; }

        public CfgLink[] Links { get; set; } = new CfgLink[0];
    }
}
