/*
 * Holds one row of time statistics for a curve: raw values, each with an Active flag, plus
 * read-only string properties that the grid binds to. A property shows the formatted value only
 * when its flag is set, and an empty string otherwise. FormatDouble chooses scientific or standard
 * notation by magnitude.
 */
namespace qualelia.View.FFT
{
    using System;
    using System.Reflection;

    [Obfuscation(Exclude = true)]
    public class TimeValuesForTable
    {
        #region Public Fields

        /// <summary>
        /// Row identity: TimeTableControl matches incoming rows to existing rows and removes rows
        /// by this guid.
        /// </summary>
        public Guid CurveGuid;

        public string Description;

        public double Min;

        public bool MinActive;

        public double Max;

        public bool MaxActive;

        public double RMS;

        public bool RMSActive;

        public double Crest;

        public bool CrestActive;

        public double Average;

        public bool AverageActive;

        #endregion Public Fields

        #region Public Properties

        public string DescriptionProperty
        {
            get { return Description; }
        }

        /// <summary>
        /// Returns empty text when inactive, so the cell is blank instead of showing 0; the other
        /// value properties follow the same rule.
        /// </summary>
        public string MinProperty
        {
            get
            {
                if (MinActive)
                {
                    return FormatDouble(Min);
                }

                return "";
            }
        }

        public string MaxProperty
        {
            get
            {
                if (MaxActive)
                {
                    return FormatDouble(Max);
                }

                return "";
            }
        }

        public string RMSProperty
        {
            get
            {
                if (RMSActive)
                {
                    return FormatDouble(RMS);
                }

                return "";
            }
        }

        public string CrestProperty
        {
            get
            {
                if (CrestActive)
                {
                    return FormatDouble(Crest);
                }

                return "";
            }
        }

        public string AverageProperty
        {
            get
            {
                if (AverageActive)
                {
                    return FormatDouble(Average);
                }

                return "";
            }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Exact zero prints as "0". Magnitudes below 0.01, or 1000 and above, use scientific
        /// format with 5 as the second argument. Otherwise the integer digit count, ceil(log10 of
        /// the absolute value) floored at 0, is subtracted from 6. For example, 123.4 has log10 of
        /// about 2.09 and a ceiling of 3, so FormatStandard gets 3. For 0.05 the ceiling is -1,
        /// which is floored to 0, so FormatStandard gets 6.
        /// </summary>
        public string FormatDouble(double d)
        {
            if (d == 0)
            {
                return "0";
            }
            else if (Math.Abs(d) < 0.01)
            {
                //too precise -> scientific format
                return ScaleDouble.FormatScientific(d, 5);
            }
            else if (Math.Abs(d) >= 1000)
            {
                //too inprecise -> scientific format
                return ScaleDouble.FormatScientific(d, 5);
            }
            else
            {
                //Determine number of characters
                int numberOfCharactersBeforeComma = Math.Max(0,
                    (int) Math.Ceiling(Math.Log10(Math.Abs(d))));

                //Max 6 characters
                return ScaleDouble.FormatStandard(d, 6 - numberOfCharactersBeforeComma);
            }
        }

        #endregion Public Methods and Operators
    }
}
