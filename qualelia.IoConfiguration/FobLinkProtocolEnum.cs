// Fibre-optic link protocols a board reports (unknown when none is detected).
namespace qualelia.IoConfiguration
{
    public enum FobLinkProtocolEnum
    {
        unknown = 0,
        Enum64E = 1,
        m2Mbit = 2,
        m32Mbit = 3,
        m3_3Mbit = 4,
        m5Mbit = 5,
    }
}
