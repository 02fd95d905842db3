/*
 * Base for calculators that turn input signals into a list of RepetitiveCalculation results.
 * ApplyConfiguration must run before GetResults. It loads the profile for the subclass's
 * ProfileType, resets the cycle counter and the calculation list, looks up the enable signal and
 * lets the parameters configure themselves from the input name-to-value map.
 */
using System.Collections.Generic;
using qualelia.Expressions.Data;

namespace cytaRio.Shared.Inspectra
{
	public abstract class RepetitiveCalculator
	{
		public const int MaxNrCalculations = 1000;

		protected ISignalSearcher signalSearcher;
		protected IProfileGetter profileGetter;

		protected ProfileBase profile;
		protected InputSettings inputSettings;
		protected RepetitiveSettings repetitiveSettings;
		protected RepetitiveParameters parameters;

		protected double cycleCounter;
		protected RepetitiveCalculation currentCalculation;
		protected List<RepetitiveCalculation> calculations;

		protected IChannelDataIterator itEnable;

		protected bool bCalculationsEnabled;
		protected bool bHoldingLastResult;

		public abstract ProfileBaseType ProfileType { get; }
		public abstract void Calculate(long firstX, long endX);

		public RepetitiveCalculator(ISignalSearcher signalSearcher, IProfileGetter profileGetter)
		{
			this.signalSearcher = signalSearcher;
			this.profileGetter = profileGetter;
		}

		/// <summary>
		/// Returns null when the profile or the input settings are missing; the profile is stored
		/// even then. The parameters field must already be set, because this class never assigns
		/// it.
		/// </summary>
		public virtual Validation ApplyConfiguration(InputSettings ips, string profileName)
		{
			profile = profileGetter.GetProfile(profileName, ProfileType);
			if (profile == null)
			{
				return null;
			}

			inputSettings = ips;
			if (inputSettings == null)
			{
				return null;
			}

			cycleCounter = 0;
			currentCalculation = null;
			calculations = new List<RepetitiveCalculation>();

			itEnable = signalSearcher.Search(inputSettings.EnableCalculations);
			bCalculationsEnabled = false;
			bHoldingLastResult = false;

			return parameters.Configure(profile, inputSettings.NamesToValues, signalSearcher);
		}

		/// <summary>
		/// Yields one entry per calculation; a result that is not a T becomes null through the as
		/// cast.
		/// </summary>
		public List<T> GetResults<T>() where T : InspectraRepetitiveResult
		{
			List<T> results = new List<T>();
			foreach (RepetitiveCalculation c in calculations)
			{
				results.Add( c.GetResult() as T );
			}
			return results;
		}
	}
}
