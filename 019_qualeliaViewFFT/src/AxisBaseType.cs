/*
 * Enumerates six kinds of base axis, from Main through Value.
 */
using qualelia.Utility;

namespace qualelia.View.FFT
{
    public enum AxisBaseType
    {
        Main,
        Custom,
        Percentage,
        Angular360,
        Angular720,
        Value,
    }
}
