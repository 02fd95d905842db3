using qualelia.IoConfiguration;

namespace qualelia
{
    /// <summary>The settings of a hardware FOB link: its data mode (integer, real, S5 real).</summary>
    public class FOBLinkHardCopy
    {
        public FobLinkModeEnum Mode;
    }
}
