using System;
using System.Collections.Generic;
using qualelia.FFT.Managed;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    /// <summary>
    /// A class that holds all the necessary Information about the combination,
    /// the marker information and the timeInformations when one goes over an inspectrographresult
    /// It also holds the results of calculating of a bunch of bands
    /// </summary>
    public class CombinationInformation : IComparable
    {
        public string CombinationName;
        public CombinationResult Result;
        public bool NoResultAndNotHoldingValues;

        /// <summary>
        /// Orders by CombinationNumber; anything that is not a CombinationInformation (including
        /// null) sorts before this one. Result must be non-null on both sides or this throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            CombinationInformation combInfo = obj as CombinationInformation;
            if (combInfo != null)
                return this.Result.CombinationNumber.CompareTo(combInfo.Result.CombinationNumber);
            else
                return 1;
        }

        /// <summary>
        /// Factory that only copies the three values; no validation, so a null result is stored as
        /// is and breaks CompareTo later.
        /// </summary>
        public static CombinationInformation Create(CombinationResult cr, string combinationName, bool bNoResultAndNotHoldingValues)
        {
            return new CombinationInformation()
            {
                Result = cr,
                CombinationName = combinationName,
                NoResultAndNotHoldingValues = bNoResultAndNotHoldingValues,
            };
        }
    }

    /// <summary>
    /// Class containing all the information for the results in an inspectra file
    /// </summary>
    public class ResultInformation
    {
        public List<BandInformation> BandInformations;
        public List<CombinationInformation> CombinationInformations;
        public List<MarkerInformation> MarkerInformations;
        public List<TimeInformation> TimeInformations;
        private double[] dataValues;
        private double dataDelta;
        /// <summary>
        /// Function that created the bands, needed for recreated the multi-axis info
        /// in the case of multiple forcings
        /// </summary>
        public InspectraAnalogSignalFunction BandFunction;

        public DifferenceConfig DifferenceConfig;

        #region data for bands

        /// <summary>
        /// Raw sample values used to recompute bands; the array is stored by reference, not copied.
        /// </summary>
        public double[] DataValues
        {
            get { return dataValues; }
            set { dataValues = value; }
        }

        /// <summary>
        /// Spacing between consecutive DataValues, paired with DataValues when bands are recreated.
        /// </summary>
        public double DataDelta
        {
            get { return dataDelta; }
            set { dataDelta = value; }
        }

        #endregion
    }

    public class SliceInformation
    {
    }
}
