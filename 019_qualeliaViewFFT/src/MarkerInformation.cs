/*
 * Pairs a marker result with its display name and a flag, and orders markers by frequency when
 * sorted.
 */
using System;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    public class MarkerInformation : IComparable
    {
        #region Public Fields

        public string MarkerName;

        public MarkerResult Result;

        public bool NoResultAndNotHoldingValues;

        #endregion Public Fields

        #region Public Methods and Operators

        public int CompareTo(object o)
        {
            // A null argument sorts before this instance; an argument of any other type throws.
            if (o == null)
            {
                return 1;
            }

            MarkerInformation other = o as MarkerInformation;
            if (other != null)
            {
                // Only Freq is compared, so markers at the same frequency count as equal and have
                // no fixed order between them after a sort.
                return Result.Freq.CompareTo(other.Result.Freq);
            }

            throw new ArgumentException("Object not MarkerInformation");
        }

        public static MarkerInformation Create(MarkerResult mr, string markerName, bool bNoResultAndNotHoldingValues)
        {
            return new MarkerInformation
            {
                Result = mr,
                MarkerName = markerName,
                NoResultAndNotHoldingValues = bNoResultAndNotHoldingValues
            };
        }

        #endregion Public Methods and Operators
    }
}
