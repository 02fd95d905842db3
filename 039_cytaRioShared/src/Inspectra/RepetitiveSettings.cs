/*
 * The constructor fills only unit, timebase and profile, so the cycle counts and averaging type
 * keep their defaults until assigned.
 */
namespace cytaRio.Shared.Inspectra
{
	public abstract class RepetitiveSettings
	{
		public int NumberOfSamplesPerCycle;
		public int NrCyclesPerCalculation;
		public InspectraAveragingType AveragingType;

		public string Unit;
		public int Timebase;

		protected ProfileBase profile;

		public RepetitiveSettings(ProfileBase profile, int timebase, string unit) : base()
		{
			this.Unit = unit;
			this.Timebase = timebase;
			this.profile = profile;
		}
	}
}
