/*
 * Holds the settings for a down-sampling preprocessing step: a target sampling frequency, an
 * allowed range for an integer down-sampling factor, and a timebase derived from the frequency.
 * The parameterless constructor applies the default frequency and names the configuration after
 * its preprocess type. Clone builds such a default instance and then overwrites its name, comment
 * and frequency with this instance's values.
 */
namespace cytaRio.Shared.Preprocessing
{
    public class DownSampleConfiguration : PreprocessConfiguration
    {
        protected double targetSamplingFrequency;
        public static double DefaultTargetSamplingFrequency = 1000.0;


        public static int DownSamplingFactorMin = 2;
        public static int DownSamplingFactorMax = 20;
        /// <summary>
        /// The check is inclusive at both ends, so 2 and 20 pass while 1 and 21 fail. The bounds
        /// are public mutable statics, so changing them changes the result for every caller.
        /// </summary>
        public static bool IsAllowedDownSamplingFactor(int factor)
        {
            return factor >= DownSamplingFactorMin && factor <=DownSamplingFactorMax;
        }

        public DownSampleConfiguration() : base(string.Empty, string.Empty)
        {
            this.targetSamplingFrequency = DefaultTargetSamplingFrequency;
            // The base constructor was given an empty name, so it is replaced here by the string
            // for this type's enum value.
            this.name = EnumUtilityShared.GetStringByEnum(this.SpecificPreprocessType);
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one keeps the given name, even an empty one.
        /// </summary>
        public DownSampleConfiguration(string name, double targetSamplingFrequency) : base(name, string.Empty)
        {
            this.targetSamplingFrequency = targetSamplingFrequency;
        }

        public override SpecificPreprocessType SpecificPreprocessType
        {
            get
            {
                return SpecificPreprocessType.DownSample;
            }
        }

        public double TargetSamplingFrequency
        {
            get
            {
                return this.targetSamplingFrequency;
            }
            set
            {
                this.targetSamplingFrequency = value;
            }
        }

        public int TargetTimebase
        {
            get
            {
                // Divides 10,000,000 by the frequency and truncates toward zero: 1000 Hz gives
                // 10000, and 3000 Hz gives 3333.
                return (int)(10000000 / this.targetSamplingFrequency);
            }
        }

        public override PreprocessConfiguration Clone()
        {
            return new DownSampleConfiguration()
            {
                Name = this.name,
                Comment = this.comment,
                TargetSamplingFrequency = this.targetSamplingFrequency
            };
        }
    }
}
