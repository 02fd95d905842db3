/*
 * Holds the settings for an envelope preprocessing step: a lower and an upper frequency for a
 * Hilbert stage and a final cut frequency, each with a static default. The parameterless
 * constructor applies the three defaults and names the configuration after its preprocess type.
 * The other constructor takes all values as given. The properties store values without checking
 * them against each other or against MinimumHilbertFraction, which nothing here reads. Clone
 * creates a default instance and then overwrites its name, comment and three frequencies with this
 * instance's values.
 */
namespace cytaRio.Shared.Preprocessing
{
    public class EnvelopeConfiguration : PreprocessConfiguration
    {
        protected double hilbertLowFreq;
        protected double hilbertUppFreq;
        protected double finalCutFreq;

        public static double DefaultHilbertLowFreq = 500.0;
        public static double DefaultHilbertUppFreq = 3000.0;
        public static double DefaultFinalCutFreq = 1000.0;
        /// <summary>
        /// minimum value of Hilbert Upper Frequency dependent on Hilbert Low frequency
        /// </summary>
        public static double MinimumHilbertFraction = 0.05;

        public EnvelopeConfiguration() : base(string.Empty, string.Empty)
        {
            this.hilbertLowFreq = DefaultHilbertLowFreq;
            this.hilbertUppFreq = DefaultHilbertUppFreq;
            this.finalCutFreq = DefaultFinalCutFreq;
            // The base constructor received an empty name, so a default instance gets the string
            // for its enum value instead.
            this.name = EnumUtilityShared.GetStringByEnum(this.SpecificPreprocessType);
        }

        public EnvelopeConfiguration(string name, double hilbertLowFreq, double hilbertUppFreq,
            double finalCutFreq) : base(name, string.Empty)
        {
            // These values are stored as given, with no check that the lower frequency is below
            // the upper one.
            this.hilbertLowFreq = hilbertLowFreq;
            this.hilbertUppFreq = hilbertUppFreq;
            this.finalCutFreq = finalCutFreq;
        }

        public override SpecificPreprocessType SpecificPreprocessType
        {
            get
            {
                return SpecificPreprocessType.Envelope;
            }
        }

        public double HilbertLowFreq
        {
            get
            {
                return this.hilbertLowFreq;
            }
            set
            {
                this.hilbertLowFreq = value;
            }
        }
        public double HilbertUppFreq
        {
            get
            {
                return this.hilbertUppFreq;
            }
            set
            {
                this.hilbertUppFreq = value;
            }
        }
        public double FinalCutFreq
        {
            get
            {
                return this.finalCutFreq;
            }
            set
            {
                this.finalCutFreq = value;
            }
        }

        /// <summary>
        /// The initializer runs after the parameterless constructor, so the copied name replaces
        /// the default name and the copied frequencies replace the defaults.
        /// </summary>
        public override PreprocessConfiguration Clone()
        {
            return new EnvelopeConfiguration()
            {
                Name = this.name,
                Comment = this.comment,
                HilbertLowFreq = this.hilbertLowFreq,
                HilbertUppFreq = this.hilbertUppFreq,
                FinalCutFreq = this.finalCutFreq
            };
        }
    }
}
