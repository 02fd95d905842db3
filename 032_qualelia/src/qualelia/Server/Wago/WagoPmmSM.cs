namespace qualelia.Server.Wago
{
    /// <summary>A sub-module of a WAGO PMM terminal in the presenters' configuration tree: PmmModule is the terminal it belongs to.</summary>
    public class WagoPmmSM : qualelia.Client.IoManager.CfgModule
    {
        public CfgWagoPmm PmmModule { get; set; }
    }
}
