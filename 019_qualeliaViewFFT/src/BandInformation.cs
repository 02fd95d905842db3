/*
 * Pairs a band result with its display name and a flag, and supplies two orderings for sorting
 * lists of bands. CompareTo orders by the lower edge and CompareByCenter orders by the center;
 * both break ties on band number.
 */
namespace qualelia.View.FFT
{
    using System;
    using cytaRio.Shared.Inspectra;

    public class BandInformation : IComparable
    {
        #region Public Fields

        public string BandName;

        public BandResult Result;

        public bool NoResultAndNotHoldingValues;

        #endregion Public Fields

        #region Public Methods and Operators

        public int CompareTo(object o)
        {
            // A null argument sorts before this instance.
            if (o == null)
            {
                return 1;
            }

            BandInformation other = o as BandInformation;
            if (other != null)
            {
                // Bands with the same Lower value fall back to BandNumber, so equal edges still
                // get a fixed order.
                int result = Result.Lower.CompareTo(other.Result.Lower);
                if (result != 0)
                {
                    return result;
                }

                return Result.BandNumber.CompareTo(other.Result.BandNumber);
            }

            throw new ArgumentException("Object not BandInformation");
        }

        public static int CompareByCenter(BandInformation x, BandInformation y)
        {
            // If either side is null, the pair is reported as equal rather than ordered.
            if (x == null || y == null)
            {
                return 0;
            }

            int result = x.Result.Center.CompareTo(y.Result.Center);
            if (result != 0)
            {
                return result;
            }

            return x.Result.BandNumber.CompareTo(y.Result.BandNumber);
        }

        public static BandInformation Create(BandResult br, string bandName, bool bNoResultAndNotHoldingValues)
        {
            return new BandInformation
            {
                Result = br,
                BandName = bandName,
                NoResultAndNotHoldingValues = bNoResultAndNotHoldingValues
            };
        }

        #endregion Public Methods and Operators
    }
}
