/*
 * Holds the options for difference curves, with a field-by-field comparison and a copy method so a
 * caller can keep a snapshot and detect changes; Reference starts as AlarmLimit.
 */
namespace qualelia.View.FFT
{
    public class DifferenceConfig
    {
        #region Public Fields

        public bool Enable;

        public bool EnablePercentage;

        public bool EnableAbsoluteValues;

        public bool OnlyExceededLimits;

        public DifferenceReference Reference = DifferenceReference.AlarmLimit;

        #endregion Public Fields

        #region Public Methods and Operators

        /// <summary>
        /// Compares all five fields. A field added to the class must also be added here and in
        /// Clone, or changes to it will not be detected.
        /// </summary>
        public virtual bool EqualsNotOverride(DifferenceConfig dc)
        {
            if (Enable != dc.Enable)
            {
                return false;
            }

            if (EnableAbsoluteValues != dc.EnableAbsoluteValues)
            {
                return false;
            }

            if (EnablePercentage != dc.EnablePercentage)
            {
                return false;
            }

            if (OnlyExceededLimits != dc.OnlyExceededLimits)
            {
                return false;
            }

            if (Reference != dc.Reference)
            {
                return false;
            }

            return true;
        }

        public virtual DifferenceConfig Clone()
        {
            // Copies the same five fields that EqualsNotOverride compares, so a clone compares
            // equal to its source.
            return new DifferenceConfig
            {
                Enable = Enable,
                EnableAbsoluteValues = EnableAbsoluteValues,
                EnablePercentage = EnablePercentage,
                OnlyExceededLimits = OnlyExceededLimits,
                Reference = Reference
            };
        }

        #endregion Public Methods and Operators
    }
}
