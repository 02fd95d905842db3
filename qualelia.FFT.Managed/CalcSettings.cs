using System;

namespace qualelia.FFT.Managed
{
	/// <summary>
	/// Parameters of one FFT calculation. Timebases are in 100 ns units.
	/// </summary>
	[Serializable]
	public class CalcSettings
	{
		public FFTInputMode InputMode { get; set; } = FFTInputMode.Time;
		/// <summary>Samples per spectrum (block length of the FFT).</summary>
		public int ResData { get; set; } = 1024;
		/// <summary>Revolutions or length per resampled sample in order and length mode.</summary>
		public double ResLength { get; set; } = 0.01;
		/// <summary>Advance position where resampling starts in order and length mode.</summary>
		public double StartLength { get; set; }
		public FFTWindow Window { get; set; } = FFTWindow.HanningNew;
		public FFTComponent Component { get; set; } = FFTComponent.Amplitude;
		public FFTValueMode ValueMode { get; set; } = FFTValueMode.NotNormalized;
		public bool SurpressDc { get; set; } = true;
		/// <summary>Overlap of consecutive blocks, 0 to below 1.</summary>
		public double Overlap { get; set; }
		public AveragingType AveragingType { get; set; } = AveragingType.Linear;
		/// <summary>Spectra averaged into one result; 1 or less means no averaging.</summary>
		public int AveragingCount { get; set; } = 1;
		/// <summary>Scale applied to every line.</summary>
		public double Factor { get; set; } = 1;
		/// <summary>Times to integrate (positive) or differentiate (negative) the spectrum.</summary>
		public int IntegrationNumber { get; set; }
		public FFTOrderType OrderType { get; set; } = FFTOrderType.Time;
		public int TbData { get; set; } = 10000;
		public int TbAdvance { get; set; } = 10000;
		/// <summary>Deliver every result, even when results come faster than the client takes them (offline).</summary>
		public bool DoNotSkipSamples { get; set; }

		public CalcSettings Clone()
		{
			return (CalcSettings)MemberwiseClone();
		}

		public override bool Equals(object obj)
		{
			var o = obj as CalcSettings;
			return o != null && o.InputMode == InputMode && o.ResData == ResData && o.ResLength == ResLength
				&& o.StartLength == StartLength && o.Window == Window && o.Component == Component
				&& o.ValueMode == ValueMode && o.SurpressDc == SurpressDc && o.Overlap == Overlap
				&& o.AveragingType == AveragingType && o.AveragingCount == AveragingCount && o.Factor == Factor
				&& o.IntegrationNumber == IntegrationNumber && o.OrderType == OrderType && o.TbData == TbData
				&& o.TbAdvance == TbAdvance && o.DoNotSkipSamples == DoNotSkipSamples;
		}

		public override int GetHashCode()
		{
			return ResData ^ ((int)InputMode << 24) ^ TbData.GetHashCode() ^ ResLength.GetHashCode();
		}
	}
}
