using qualelia.IoConfiguration;

namespace qualelia
{
    /// <summary>The settings of a plug-in FOB link: the protocol it transfers with.</summary>
    public class FOBLinkPlugin
    {
        public FobLinkProtocolEnum Protocol;
    }
}
