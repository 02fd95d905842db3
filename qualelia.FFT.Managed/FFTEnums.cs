namespace qualelia.FFT.Managed
{
	/// <summary>
	/// What the calculator's input is sampled over. The FFT view names the same three modes in several
	/// ways (time signal, speed/rpm order, length); those names are aliases of Time, Order and Length.
	/// </summary>
	public enum FFTInputMode
	{
		None = -1,
		/// <summary>Data sampled in time, spectrum over frequency.</summary>
		Time = 0,
		/// <summary>Data resampled over revolutions from a speed signal, spectrum over orders.</summary>
		Order = 1,
		/// <summary>Data resampled over a length signal, spectrum over 1/length.</summary>
		Length = 2,
		/// <summary>Data resampled over an angle signal (handled like Length).</summary>
		Angle = 3,
		LeqLpAFreq = 4,
		Retrigger = 5,

		TimeSignal = Time,
		TimeDomain = Time,
		TimeFrequency = Time,
		TimeLength = Time,
		Frequency = Time,
		Velocity = Time,
		Instance = Time,
		Speed = Order,
		Rpm = Order,
		TimeSignalOrder = Order,
		TimeSignalRPM = Order,
		LengthOrder = Length,
	}

	/// <summary>
	/// Which value of each spectrum line the calculator returns. The view saves and loads a curve's
	/// component as Magnitude or else ModulusSquare, and its first start stores No as its curves' component
	/// (no old preference read): No, Amplitude and Magnitude are one value, as Power and ModulusSquare are.
	/// </summary>
	public enum FFTComponent
	{
		No = 0,
		/// <summary>Peak amplitude |X|.</summary>
		Amplitude = No,
		Magnitude = Amplitude,
		/// <summary>Squared amplitude |X|².</summary>
		Power = 2,
		ModulusSquare = Power,
		/// <summary>20·log10 of the amplitude.</summary>
		Decibel = 3,
		Complex = 4,
		/// <summary>Real part of the scaled line.</summary>
		ComplexReal = 5,
	}

	public enum FFTValueMode
	{
		NotNormalized = 0,
		/// <summary>Each spectrum is divided by its largest line.</summary>
		Normalized = 1,
	}

	/// <summary>How the advance signal of an order calculation is given.</summary>
	public enum FFTOrderType
	{
		Time = 0,
		FFTOrder = 1,
		Analog = 2,
		Count = 3,
		Length = 4,
		Speed = 5,
	}

	/// <summary>How the spectra of one result are combined.</summary>
	public enum AveragingType
	{
		/// <summary>Mean of the lines.</summary>
		Linear = 0,
		/// <summary>Root of the mean of the squared lines.</summary>
		RMS = 1,
		/// <summary>Largest value each line reached (peak hold).</summary>
		Possibility = 2,
	}

	public enum FFTWindow
	{
		Rechteck = 0,
		Hanning = 1,
		Hamming = 2,
		Flat_Top = 3,
		Triangle = 4,
		Tukey = 5,
		HanningNew = 6,
	}
}
