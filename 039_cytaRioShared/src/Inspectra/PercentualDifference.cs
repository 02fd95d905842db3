namespace cytaRio.Shared.Inspectra
{
	/// <summary>
	/// Provides class methods to get the percentual difference of two double values.
	/// If the singed percentual difference is needed, these must be called by explicitly defining the
	/// first value as the floating value and the second value as the limit value. This is because the
	/// raw percentual difference is a directed value. If the floating value is greater than the limit value, the result is positive;
	/// otherwise negative
	/// </summary>
	public class PercentualDifference
	{
		/// <summary>
		/// Calculate the percentage difference between two values
		/// </summary>
		/// <param name="v">est. value</param>
		/// <param name="l">limit value</param>
		public static double GetPercentualDifference(double v, double l)
		{
			// Result is the deviation of v from l in percent of l. Example: v 120, l 100 gives 20;
			// v 80 gives -20.
			double result;

			// A zero limit returns 0 instead of dividing by zero, so "no deviation" and "no limit"
			// cannot be told apart.
			if (l == 0)
			{
				result = 0;
			}
			else
			{
				// The sign follows v - l. With l -100 and v -80 the result is 20, as v is above
				// l.
				result = (v - l) / System.Math.Abs(l) * 100;
			}

			return result;
		}

		/// <summary>
		/// Gets the percentual difference for upper limits which are below the limit value
		/// </summary>
		/// <returns>The resulting percentual difference</returns>
		public static double GetPercentualDifferenceAlertAlarm(double value, double limit)
		{
			// Only overshoot counts. Values at or below the limit give 0.
			double r = GetPercentualDifference(value, limit);
			if (r > 0)
				return r;

			return 0;
		}


		/// <summary>
		/// Gets the percentual difference that has the biggest absolute value.
		/// The percentual difference to the lower limit is the result if it has the bigger value.
		/// The percentual difference to the upper limit is the result if it has the bigger value.
		/// This difference has an inverse sign, so that it can be used for calculations with alert or alarm limits
		/// </summary>
		/// <returns>The resulting percentual difference</returns>
		public static double GetBiggestPercentualDifferenceLowerUpper(double value, double limit1, double limit2)
		{
			// limit1 acts as the lower limit. Only a deviation below it counts, and it stays
			// negative.
			double absLower = GetPercentualDifference(value, limit1);
			if (absLower > 0)
				absLower = 0;

			// limit2 acts as the upper limit. Only a deviation above it counts, and it stays
			// positive.
			double absUpper = GetPercentualDifference(value, limit2);
			if (absUpper < 0)
				absUpper = 0;

			// Returns the larger magnitude with its sign. Example: limits 80/120 and value 70 give
			// -12.5. A tie returns the upper value, so a value between the limits gives 0.
			if (-absLower > absUpper)
			{
				return absLower;
			}
			else
			{
				return absUpper;
			}
		}
	}
}
