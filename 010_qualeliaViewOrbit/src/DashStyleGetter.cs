/*
 * Maps the five DashStyleExtended values that have a System.Drawing.Drawing2D counterpart (Solid,
 * Dash, DashDot, DashDotDot, Dot) to that DashStyle; every other value yields DashStyle.Custom, so
 * callers must then supply their own dash pattern.
 */
using qualelia.View.Utility;
using System.Drawing.Drawing2D;

namespace qualelia.View.Orbit
{
    public static class DashStyleGetter
    {
        public static DashStyle GetDashStyle(DashStyleExtended dashStyleExtended)
        {
            if (dashStyleExtended == DashStyleExtended.Solid)
                return DashStyle.Solid;
            if (dashStyleExtended == DashStyleExtended.Dash)
                return DashStyle.Dash;
            if (dashStyleExtended == DashStyleExtended.DashDot)
                return DashStyle.DashDot;
            if (dashStyleExtended == DashStyleExtended.DashDotDot)
                return DashStyle.DashDotDot;
            if (dashStyleExtended == DashStyleExtended.Dot)
                return DashStyle.Dot;
            return DashStyle.Custom;
        }
    }
}
