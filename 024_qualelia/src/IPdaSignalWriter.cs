/*
 * Reads a signal's current value and writes float and text values paired with their signal ids.
 * The second write overload also takes an array of signal ids.
 */
using qualelia.Utility;

namespace qualelia
{
	public interface IPdaSignalWriter
	{
		object GetCurrentValue(SignalId signalId);
		void WriteSignalValues(Pair<SignalId, float>[] floatValues, Pair<SignalId, string>[] textValues);
		void WriteSignalValues(Pair<SignalId, float>[] floatValues, Pair<SignalId, string>[] textValues, SignalId[] flSignals);
	}
}
