using cytaRio.Shared.PQU;

namespace FlexibleDiagram
{
    // Older names some files compare with the plug-in's own enums (Alignment, Position, LimitType,
    // DashStyleExtended, PQUInput); each names the value it stands for.
    internal static class BaseAlign { public const Alignment Trend = Alignment.Horizontal; }
    internal static class Align { public const Alignment Bottom = Alignment.Horizontal; }
    internal static class HorizontalAlign { public const Alignment Left = Alignment.Vertical; }
    internal static class AxisPosition { public const Position TopLeft = Position.TopLeft; }
    internal static class PQULimitType { public const LimitType None = LimitType.NoLimits; }
    internal static class LineStyle { public const DashStyleExtended None = DashStyleExtended.None; }
    internal static class PQUInputFormat { public const PQUInput Undefined = PQUInput.NotSpecified; }
    internal static class PQUAnalogSignalInput { public const PQUInput Unknown = PQUInput.NotSpecified; }

    /// <summary>GDI pen styles (wingdi.h) passed to Gdi32.CreatePen.</summary>
    internal enum PS { PS_SOLID = 0, PS_DASH = 1, PS_DOT = 2, PS_DASHDOT = 3, PS_DASHDOTDOT = 4, PS_NULL = 5 }
}
