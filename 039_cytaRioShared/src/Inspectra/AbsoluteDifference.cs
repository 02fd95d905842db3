namespace cytaRio.Shared.Inspectra
{
	/// <summary>
	/// Provides class methods to get the absolute difference of two double values.
	/// If the singed asolute difference is needed, these must be called by explicitly defining the
	/// first value as the floating value and the second value as the limit value. This is because the
	/// raw asolute difference is a directed value. If the floating value is greater than the limit value, the result is positive;
	/// otherwise negative
	/// </summary>
	public class AbsoluteDifference
	{
		/// <summary>
		/// Gets the absolute difference for upper limits which are below the limit value
		/// </summary>
		/// <returns>The resulting absolute difference</returns>
		public static double GetAbsoluteDifferenceAlertAlarm(double value, double limit)
		{
			// Only overshoot counts. Example: value 130, limit 120 gives 10; value 110 gives 0.
			double r = value - limit;
			if (r > 0)
				return r;

			return 0;
		}
		
		/// <summary>
		/// Gets the absolute difference that has the biggest absolute value.
		/// The absolute difference to the lower limit is the result if it has the bigger value.
		/// The absolute difference to the upper limit is the result if it has the bigger value.
		/// This difference has an inverse sign, so that it can be used for calculations with alert or alarm limits
		/// </summary>
		/// <returns>The resulting absolute difference</returns>
		public static double GetBiggestAbsoluteDifferenceLowerUpper(double value, double limit1, double limit2)
		{
			// limit1 acts as the lower limit, and only a shortfall below it counts (negative).
			// limit2 acts as the upper limit, and only an excess above it counts (positive).
			double r1 = value - limit1;
			if (r1 > 0)
				r1 = 0;

			double r2 = value - limit2;
			if (r2 < 0)
				r2 = 0;

			// Returns the larger magnitude with its sign. Example: limits 80/120 and value 70 give
			// -10. A tie returns the upper value, so a value within the limits gives 0.
			if (-r1 > r2)
				return r1;

			return r2;
		}
	}
}
