using qualelia.Client;
using cytaRio.Shared.PQU;
using System.Collections.Generic;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Class to wrap Limitprofile's.
    /// </summary>
    class LimitProfileViewObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LimitProfileViewObject"/> class using the supplied <see cref="qualelia.Processing.SignalOperations.Limitprofile"/>.
        /// </summary>
        public LimitProfileViewObject(global::qualelia.Processing.SignalOperations.Limitprofile limitProfile)
        {
            this.limitProfile = limitProfile;
            limitRows = new List<LimitRow>();
        }
        /// <summary>
        /// Gets the name of the <see cref="qualelia.Processing.SignalOperations.Limitprofile"/>.
        /// </summary>
        public string Name
        {
            get
            {
                if (limitProfile == null)
                {
                    return string.Empty;
                }
                return limitProfile.Name;
            }
        }

        /// <summary>
        /// Gets or sets the limit profile type of the encapsulated <see cref="qualelia.Processing.SignalOperations.Limitprofile"/>.
        /// </summary>
        public PQULimitProfileType LimitProfileType
        {
            get
            {
                // Without a profile the statistic default type is returned, so bindings still show
                // a valid value.
                if (limitProfile == null)
                {
                    return global::qualelia.Processing.SignalOperations.LimitprofileStatistic.LimitProfileTypeDefault;
                }
                return limitProfile.LimitProfileType;
            }
            set
            {
                if (limitProfile == null)
                {
                    return;
                }
                if (limitProfile.LimitProfileType == value)
                {
                    return;
                }
                limitProfile.LimitProfileType = value;
            }
        }

        private global::qualelia.Processing.SignalOperations.Limitprofile limitProfile;

        /// <summary>
        /// Gets the <see cref="qualelia.Processing.SignalOperations.Limitprofile"/> encapsulated.
        /// </summary>
        public virtual global::qualelia.Processing.SignalOperations.Limitprofile LimitProfile
        {
            get
            {
                return limitProfile;
            }
            set
            {
                // Rows are rebuilt only when a different profile is assigned; assigning the same
                // instance keeps the existing rows.
                if (value == limitProfile)
                {
                    return;
                }
                limitProfile = value;
                UpdateLimitRows();
            }
        }

        private List<LimitRow> limitRows;

        /// <summary>
        /// Gets the collection of <see cref="LimitRow"/>.
        /// </summary>
        public List<LimitRow> LimitRows
        {
            get
            {
                return limitRows;
            }
        }

        /// <summary>
        /// Creates <see cref="LimitRow"/> collection based on the encapsulated <see cref="qualelia.Processing.SignalOperations.Limitprofile"/>.
        /// </summary>
        public void UpdateLimitRows()
        {
            // With a null profile the old rows are kept, not cleared.
            if (limitProfile == null)
            {
                return;
            }

            limitRows.Clear();

            var statistics = limitProfile.Statistic;
            if (statistics != null)
            {
                // One row per statistic value; each row reads and writes the profile live by index
                // rather than holding a copy.
                for (int i = 0; i < statistics.Values.Length; i++)
                {
                    limitRows.Add(new LimitRow(i, limitProfile));
                }
            }
        }

        /// <summary>
        /// Return the Name of the encapsulated <see cref="qualelia.Processing.SignalOperations.Limitprofile"/>.
        /// </summary>
        public override string ToString()
        {
            if (limitProfile == null)
            {
                return string.Empty;
            }
            return limitProfile.ToString();
        }
    }
}
