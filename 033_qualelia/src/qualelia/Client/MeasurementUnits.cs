namespace qualelia.Client
{
	/// <summary>A unit of measurement as the profile pages label it.</summary>
	internal sealed class MeasurementUnit
	{
		public MeasurementUnit(string unitSymbol)
		{
			UnitSymbol = unitSymbol;
		}

		public string UnitSymbol { get; }
	}

	/// <summary>
	/// The units the length-based profile pages show: lengths are kept in millimetres (Lengthbase) and
	/// shown in metres (divided by 1000).
	/// </summary>
	internal static class MeasurementUnits
	{
		public static readonly MeasurementUnit FreeMetersUnit = new MeasurementUnit("m");
	}
}
