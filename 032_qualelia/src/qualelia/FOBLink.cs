using qualelia.IoConfiguration;

namespace qualelia
{
    /// <summary>
    /// One FOB link of a link copy: its physical address (the request id), its channels, the link's own
    /// settings (a FOBLinkHardCopy for a hardware link, a FOBLinkPlugin for a plug-in link) and its data mode.
    /// </summary>
    public class FOBLink
    {
        public PhysId id;
        public FOBLinkChannelCopy[] channels;
        public DigitalFOBChannel[] digitals;
        public object link;
        public FobLinkModeEnum Mode;
    }
}
