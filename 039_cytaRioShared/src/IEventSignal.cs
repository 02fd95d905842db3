/*
 * Contract for an event signal that carries limit, time and dead-band expressions, a monitored
 * target and an event type; it compiles its expression with a supplied compiler and reports
 * compilation errors.
 */
using qualelia.Utility;
using cytaRio.Shared.Inspectra;
using System.Xml.Serialization;

namespace cytaRio.Shared
{
    public interface IEventSignal : qualelia.ISignal2
    {
        string NameWithoutPrefix { get; }

        ExpressionInfo LimitExpressionInfo { get; set; }
        ExpressionInfo TimeExpressionInfo { get; set; }
        ExpressionInfo DeadBandExpressionInfo { get; set; }

        InspectraToMonitor ToMonitor { get; }
        BandEventType EventType { get;  }

        void GenerateAndCompileExpression(CExpressionCompilerBase compiler);
        bool HasCompilationErrors { get; }
    }
}
