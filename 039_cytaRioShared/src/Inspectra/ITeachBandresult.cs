/*
 * Exposes a teach band's monitored value beside its learned minimum, maximum and average
 * references, each with a read-only flag saying whether it is active, plus the monitoring mode,
 * the function, and event results looked up by number.
 */
using System.Diagnostics.CodeAnalysis;

namespace cytaRio.Shared.Inspectra
{
	public interface ITeachBandresult
	{
		InspectraTeachMonitoringMode MonitoringMode { get; }
		InspectraAnalogSignalFunction MonitoredFunction { get; }

		TeachReferenceValues ReferenceValues { get; set; }

		double MonitoredValue { get; }
		double ReferenceMin { get; set; }
		double ReferenceMax { get; set; }
		double ReferenceAvg { get; set; }
		bool ReferenceMinActive { get; }
		bool ReferenceMaxActive { get; }
		bool ReferenceAvgActive { get; }

		EventResult GetEventResult(int eventNumber);
	}
}
