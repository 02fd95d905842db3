/*
 * Result capabilities (a settable array and a set of feature results), plus IAvailableResults,
 * which reports per band its center, delta, peak, RMS, peak frequency, peak phase and crest, a
 * marker center, and the speed.
 */
namespace cytaRio.Shared.Inspectra
{
	public interface IResultWithArray
	{
		double[] ResultArray { get; set; }
	}

	public interface IResultWithFeatures
	{
		// results of all (custom) features.
		FeatureResults FeatureResults { get; set; }
	}

	public interface IAvailableResults
	{
		double GetBandCenter(RetrievedIdsAndValues idValues, int bandNr);
		double GetBandDelta(RetrievedIdsAndValues idValues, int bandNr);
		double GetBandPeak(RetrievedIdsAndValues idValues, int bandNr);
		double GetBandRMS(RetrievedIdsAndValues idValues, int bandNr);
		double GetBandPeakFrequency(RetrievedIdsAndValues idValues, int bandNr);
        double GetBandPeakPhase(RetrievedIdsAndValues idValues, int bandNr);
        double GetBandCrest(RetrievedIdsAndValues idValues, int bandNr);
        double GetMarkerCenter(RetrievedIdsAndValues idValues, int markerNr);

		/// <summary>
		/// GetSpeed takes no RetrievedIdsAndValues argument and no number, unlike the band and
		/// marker getters.
		/// </summary>
		double GetSpeed();
    }

	/// <summary>
	/// Values run from SignalPlaceholder = 0 to SpeedPlaceholder = 8, naming the signal and speed
	/// placeholders and band quantities in parallel with the IAvailableResults getters.
	/// </summary>
	public enum DynamicConstantType
	{
		SignalPlaceholder,
		Center,
		Delta,
		BandResultPeak,
		BandResultRMS,
		BandResultPeakFrequency,
		BandResultPeakPhase,
		BandResultCrest,
		SpeedPlaceholder
	}
}
