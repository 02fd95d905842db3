/*
 * Converts between analog signal functions and teach monitoring modes in both directions. Several
 * functions share one mode, such as Peak and CycleMaximum for PeakOrMaximum, so the reverse
 * mapping uses the profile type to choose between them, and a separate method maps each mode to
 * its Teach function.
 */
namespace cytaRio.Shared.Inspectra
{
    public class AnalogFunctionToMonitoringMode
    {
		/// <summary>
		/// Peak and CycleMaximum both map to PeakOrMaximum, and CycleRMS and RMSFreq both map to
		/// RMS; any function not listed, including the Teach functions, also falls back to
		/// PeakOrMaximum.
		/// </summary>
		public static InspectraTeachMonitoringMode GetMonitoredAnalogFunction(InspectraAnalogSignalFunction monitoredFunction)
        {
            if (monitoredFunction == InspectraAnalogSignalFunction.CycleMaximum ||
				monitoredFunction == InspectraAnalogSignalFunction.Peak)
            {
				return InspectraTeachMonitoringMode.PeakOrMaximum;
            }
            else if (monitoredFunction == InspectraAnalogSignalFunction.CycleRMS ||
				monitoredFunction == InspectraAnalogSignalFunction.RMSFreq)
            {
				return InspectraTeachMonitoringMode.RMS;
            }
			else if (monitoredFunction == InspectraAnalogSignalFunction.CycleMinimum)
            {
				return InspectraTeachMonitoringMode.Minimum;
            }
			else if (monitoredFunction == InspectraAnalogSignalFunction.CycleMinimumPosition)
			{
				return InspectraTeachMonitoringMode.MinimumPosition;
			}
			else if (monitoredFunction == InspectraAnalogSignalFunction.CycleMaximumPosition)
			{
				return InspectraTeachMonitoringMode.MaximumPosition;
			}
			else if (monitoredFunction == InspectraAnalogSignalFunction.CycleAverage)
			{
				return InspectraTeachMonitoringMode.Average;
			}
			else if (monitoredFunction == InspectraAnalogSignalFunction.CycleStandardDeviation)
			{
				return InspectraTeachMonitoringMode.StandardDeviation;
			}
			else if (monitoredFunction == InspectraAnalogSignalFunction.CycleMinMaxRange)
			{
				return InspectraTeachMonitoringMode.MinMaxRange;
			}
			else if (monitoredFunction == InspectraAnalogSignalFunction.CycleChange)
			{
				return InspectraTeachMonitoringMode.Change;
			}																			
            return InspectraTeachMonitoringMode.PeakOrMaximum;
        }
    }

    public class MonitoringModeToAnalogFunction
    {
		/// <summary>
		/// Maps each mode to its Teach function; profileType is not read, and an unlisted mode
		/// gives Peak.
		/// </summary>
		public static InspectraAnalogSignalFunction GetAnalogFunctionForSignal(InspectraTeachMonitoringMode monitoringMode, ProfileBaseType profileType)
        {
			if (monitoringMode == InspectraTeachMonitoringMode.PeakOrMaximum)
            {
				return InspectraAnalogSignalFunction.TeachPeakOrMaximum;
            }
			else if (monitoringMode == InspectraTeachMonitoringMode.RMS)
            {
				return InspectraAnalogSignalFunction.TeachRMS;
            }            
			else if (monitoringMode == InspectraTeachMonitoringMode.Minimum)
            {
				return InspectraAnalogSignalFunction.TeachMinimum;
            }
			else if (monitoringMode == InspectraTeachMonitoringMode.MinimumPosition)
			{
				return InspectraAnalogSignalFunction.TeachMinimumPosition;
			}
			else if (monitoringMode == InspectraTeachMonitoringMode.MaximumPosition)
			{
				return InspectraAnalogSignalFunction.TeachMaximumPosition;
			}
			else if (monitoringMode == InspectraTeachMonitoringMode.Average)
			{
				return InspectraAnalogSignalFunction.TeachAverage;
			}
			else if (monitoringMode == InspectraTeachMonitoringMode.StandardDeviation)
			{
				return InspectraAnalogSignalFunction.TeachStandardDeviation;
			}
			else if (monitoringMode == InspectraTeachMonitoringMode.MinMaxRange)
			{
				return InspectraAnalogSignalFunction.TeachMinMaxRange;
			}
			else if (monitoringMode == InspectraTeachMonitoringMode.Change)
			{
				return InspectraAnalogSignalFunction.TeachChange;
			}
			// default
			return InspectraAnalogSignalFunction.Peak;
        }

        /// <summary>
        /// Reverse of AnalogFunctionToMonitoringMode.GetMonitoredAnalogFunction: for a CycleTeach
        /// profile every listed mode returns the Cycle function it came from, while for other
        /// profiles PeakOrMaximum gives Peak and RMS gives RMSFreq.
        /// </summary>
        public static InspectraAnalogSignalFunction GetMonitoredAnalogFunction(InspectraTeachMonitoringMode monitoringMode, ProfileBaseType profileType)
        {
            // Only CycleTeach counts as cycle; every other profile type takes the non-cycle
            // branch.
            bool bCycle = profileType == ProfileBaseType.CycleTeach;

            if (monitoringMode == InspectraTeachMonitoringMode.PeakOrMaximum)
            {
				return (bCycle) ? 
					InspectraAnalogSignalFunction.CycleMaximum : InspectraAnalogSignalFunction.Peak;
            }
            else if (monitoringMode == InspectraTeachMonitoringMode.RMS)
            {
				return (bCycle) ? 
					InspectraAnalogSignalFunction.CycleRMS : InspectraAnalogSignalFunction.RMSFreq;
            }
			else if (monitoringMode == InspectraTeachMonitoringMode.Minimum)
			{
				// The remaining modes give their Cycle function whatever the profile type.
				return InspectraAnalogSignalFunction.CycleMinimum;
			}
			else if (monitoringMode == InspectraTeachMonitoringMode.MinimumPosition)
			{
				return InspectraAnalogSignalFunction.CycleMinimumPosition;
			}
			else if (monitoringMode == InspectraTeachMonitoringMode.MaximumPosition)
			{
				return InspectraAnalogSignalFunction.CycleMaximumPosition;
			}
			else if (monitoringMode == InspectraTeachMonitoringMode.Average)
			{
				return InspectraAnalogSignalFunction.CycleAverage;
			}
			else if (monitoringMode == InspectraTeachMonitoringMode.StandardDeviation)
			{
				return InspectraAnalogSignalFunction.CycleStandardDeviation;
			}
			else if (monitoringMode == InspectraTeachMonitoringMode.MinMaxRange)
			{
				return InspectraAnalogSignalFunction.CycleMinMaxRange;
			}
			else if (monitoringMode == InspectraTeachMonitoringMode.Change)
			{
				return InspectraAnalogSignalFunction.CycleChange;
			}												            
            // An unlisted mode gives Peak for any profile type.
            return InspectraAnalogSignalFunction.Peak;
        }
    }
}
