/*
 * Works out which spectrum curve, band and band event a placeholder refers to by matching its
 * AdditionalInfo tokens against the curves of a graph manager. GetAdditionalInformation first
 * scans the tokens for a curve index, a band number and an event keyword, then picks the curve.
 * Only when the manager is a SpectrumManager whose chart is a SpectrumSlaveChart does it look up
 * band information and chart band metadata, falling back to name matching at fixed token positions
 * when no number was given. Every output starts unset (null or -1) and stays so for any step that
 * cannot be resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace qualelia.View.FFT.Placeholders
{
	public class FFTViewPlaceholderInstance : cytaRio.Shared.Inspectra.PlaceholderInstance
	{
		/// <summary>
		/// Prefix tokens followed by a number, such as "curve2" or "band1"; the text after the
		/// prefix is parsed as an int.
		/// </summary>
		public const string Spectrum = "spectrum";
		public const string Curve = "curve";
		public const string Band = "band";
		/// <summary>
		/// Exact-match tokens that set eventNumber to 0, 1, 2 and 3, in the order event0 to event3.
		/// </summary>
		public const string event0 = "atpeak";
		public const string event1 = "ampeak";
		public const string event2 = "atrms";
		public const string event3 = "amrms";

		public FFTViewPlaceholderInstance(cytaRio.Shared.Inspectra.Placeholder placeholder, int start, int length, int width, int precision) : base(placeholder, start, length, width, precision)
		{
		}

		/// <summary>
		/// Example: AdditionalInfo ["curve2","band1","atrms"] gives number 2, bandNumber 1 and
		/// eventNumber 2, so the second id of the view's curve list is used.
		/// </summary>
		public void GetAdditionalInformation(IGraphManager manager, out ICurve curve, out BandInformation bandInformation, out SpectrumSlaveChart.ChartBandMetadata chartBandMetadata, out int eventNumber)
		{
			curve = null;
			bandInformation = null;
			chartBandMetadata = null;
			eventNumber = -1;
			int number = -1;
			int bandNumber = -1;
			List<ICurve> curves = manager.GetCurves(null);
			SpectrumManager sm = manager as SpectrumManager;
			SpectrumSlaveChart ssc = null;
			if (sm != null)
				ssc = sm.Chart as SpectrumSlaveChart;
			if (curves.Count == 0) return;

			if (AdditionalInfo != null)
			{
				//Find curve
				for (int i = 0; i < AdditionalInfo.Length; i++)
				{
					string text = AdditionalInfo[i];
					// Spectrum and curve tokens both set number, and a later token overwrites an
					// earlier one; int.TryParse leaves 0 for a non-numeric suffix, which selects
					// the first curve yet still counts as a parsed curve token for the positional
					// offsets below.
					if (text.StartsWith(Spectrum) && text.Length > Spectrum.Length)
						int.TryParse(text.Substring(Spectrum.Length), out number);

					if (text.StartsWith(FFTViewPlaceholderInstance.Curve))
					{
						if (text.Length > FFTViewPlaceholderInstance.Curve.Length)
						{
							int.TryParse(text.Substring(FFTViewPlaceholderInstance.Curve.Length), out number);
						}
					}
					else if (text.StartsWith(FFTViewPlaceholderInstance.Band))
					{
						if (text.Length > FFTViewPlaceholderInstance.Band.Length)
						{
							int.TryParse(text.Substring(FFTViewPlaceholderInstance.Band.Length), out bandNumber);
						}
					}else if(text == FFTViewPlaceholderInstance.event0)
					{
						eventNumber = 0;
					}else if (text == FFTViewPlaceholderInstance.event1)
					{
						eventNumber = 1;
					}
					else if (text == FFTViewPlaceholderInstance.event2)
					{
						eventNumber = 2;
					}
					else if (text == FFTViewPlaceholderInstance.event3)
					{
						eventNumber = 3;
					}
				}

				//get the curve id
				List<Guid> curveIds = manager.GetView().GetCurveIds();
				if (curveIds.Count == 0) return;
				Guid curveGuid = Guid.Empty;
				
				// number is one-based, so curve2 selects curveIds[1]; a missing, zero or
				// out-of-range number selects curves[0] instead.
				int n = number - 1;
				if(n < 0 || n >= curveIds.Count)
				{
					curveGuid = curves[0].GetCurveId();
				}
				else
				{
					curveGuid = curveIds[n];
				}

				//find the curve
				curve = curves.Find(x => x.GetCurveId() == curveGuid);
				// The id taken from the view list may not be among the manager's curves, so the
				// first curve is the fallback.
				if (curve == null)
				{
					curve = curves[0];
					curveGuid = curve.GetCurveId();
				}

				//find band information
				if(curve != null && ssc != null)
				{
					SlaveCurve sc = curve as SlaveCurve;
					List<SpectrumSlaveChart.ChartBandMetadata> mds;
					// Without band metadata for this curve the method ends with only curve set.
					if (!ssc.BandMetadata.TryGetValue(curve.GetCurveId(), out mds))
						return;

					if (sc.PaintData == null) return;
					List<BandInformation> info = (sc.PaintData as SpectrumSlaveCurveData).GetBandsInformations();


					// With no band token, the token right after the curve token (index 1), or the
					// first token (index 0) when no number was parsed, is matched against band
					// names.
					if (bandNumber < 0 && info != null)
					{
						int offset = number < 0 ? 0 : 1;
						if (offset < AdditionalInfo.Length)
						{
							string text = AdditionalInfo[offset];
							bandInformation = info.Find(x => x.BandName == text);
							if (bandInformation != null)
								bandNumber = bandInformation.Result.BandNumber;
						}
					}
					if(bandNumber >= 0)
					{
						if (bandInformation == null)
							bandInformation = info.Find(x => x.Result.BandNumber == bandNumber);

						chartBandMetadata = mds.Find(x => bandNumber == x.bandMetadata.BandNumber);

						if(chartBandMetadata != null && eventNumber < 0)
						{
							// The event name follows the band name token: index 2 after a curve
							// token, index 1 otherwise.
							int offset = number >= 0 ? 2 : 1;
							if (offset < AdditionalInfo.Length)
							{
								string text = AdditionalInfo[offset];
								var md = chartBandMetadata.bandMetadata.BandEventMetadata.Find(x => x.Name == text);
								if(md != null)
								{
									eventNumber = md.EventNumber;
								}
							}
						}
					}
				}
			}
			else if (curves.Count > 0)
			{
				// With no tokens at all, the first curve is used with no band or event.
				curve = curves[0];
			}
		}
	}
}
