// Strongly typed access to Properties/Resources.resx (embedded as cytaRio.Shared.Properties.Resources).
namespace cytaRio.Shared.Properties
{
    using System.Globalization;
    using System.Resources;

    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("cytaRio.Shared.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Analog { get { return ResourceManager.GetString("Analog", resourceCulture); } }
        internal static string AnalogComputationComment { get { return ResourceManager.GetString("AnalogComputationComment", resourceCulture); } }
        internal static string Band { get { return ResourceManager.GetString("Band", resourceCulture); } }
        internal static string CenterComment { get { return ResourceManager.GetString("CenterComment", resourceCulture); } }
        internal static string CenterFreq { get { return ResourceManager.GetString("CenterFreq", resourceCulture); } }
        internal static string Computation { get { return ResourceManager.GetString("Computation", resourceCulture); } }
        internal static string CrestComment { get { return ResourceManager.GetString("CrestComment", resourceCulture); } }
        internal static string Curve { get { return ResourceManager.GetString("Curve", resourceCulture); } }
        internal static string Custom { get { return ResourceManager.GetString("Custom", resourceCulture); } }
        internal static string DefaultProfileNameFromTextFile { get { return ResourceManager.GetString("DefaultProfileNameFromTextFile", resourceCulture); } }
        internal static string DefaultSet { get { return ResourceManager.GetString("DefaultSet", resourceCulture); } }
        internal static string DeltaComment { get { return ResourceManager.GetString("DeltaComment", resourceCulture); } }
        internal static string DeltaFreq { get { return ResourceManager.GetString("DeltaFreq", resourceCulture); } }
        internal static string Digital { get { return ResourceManager.GetString("Digital", resourceCulture); } }
        internal static string DigitalComputationComment { get { return ResourceManager.GetString("DigitalComputationComment", resourceCulture); } }
        internal static string Direction { get { return ResourceManager.GetString("Direction", resourceCulture); } }
        internal static string EnableCalculations { get { return ResourceManager.GetString("EnableCalculations", resourceCulture); } }
        internal static string EncryptedError { get { return ResourceManager.GetString("EncryptedError", resourceCulture); } }
        internal static string Envelope { get { return ResourceManager.GetString("Envelope", resourceCulture); } }
        internal static string Equidistant { get { return ResourceManager.GetString("Equidistant", resourceCulture); } }
        internal static string ErrorSaving { get { return ResourceManager.GetString("ErrorSaving", resourceCulture); } }
        internal static string ExpressionAmbiguousReference { get { return ResourceManager.GetString("ExpressionAmbiguousReference", resourceCulture); } }
        internal static string ExpressionErrorAtPos { get { return ResourceManager.GetString("ExpressionErrorAtPos", resourceCulture); } }
        internal static string FMaxPlaceholderComment { get { return ResourceManager.GetString("FMaxPlaceholderComment", resourceCulture); } }
        internal static string Hz { get { return ResourceManager.GetString("Hz", resourceCulture); } }
        internal static string Input { get { return ResourceManager.GetString("Input", resourceCulture); } }
        internal static string InspectraValueBetween { get { return ResourceManager.GetString("InspectraValueBetween", resourceCulture); } }
        internal static string Inspectra_Alarm { get { return ResourceManager.GetString("Inspectra_Alarm", resourceCulture); } }
        internal static string Inspectra_Alert { get { return ResourceManager.GetString("Inspectra_Alert", resourceCulture); } }
        internal static string Inspectra_Combination { get { return ResourceManager.GetString("Inspectra_Combination", resourceCulture); } }
        internal static string Inspectra_Crest { get { return ResourceManager.GetString("Inspectra_Crest", resourceCulture); } }
        internal static string Inspectra_DefinedAl1 { get { return ResourceManager.GetString("Inspectra_DefinedAl1", resourceCulture); } }
        internal static string Inspectra_DefinedAlarmsAre { get { return ResourceManager.GetString("Inspectra_DefinedAlarmsAre", resourceCulture); } }
        internal static string Inspectra_DefinedAlarmsAre2 { get { return ResourceManager.GetString("Inspectra_DefinedAlarmsAre2", resourceCulture); } }
        internal static string Inspectra_DefinedAlertsAre { get { return ResourceManager.GetString("Inspectra_DefinedAlertsAre", resourceCulture); } }
        internal static string Inspectra_DefinedAlertsAre2 { get { return ResourceManager.GetString("Inspectra_DefinedAlertsAre2", resourceCulture); } }
        internal static string Inspectra_Peak { get { return ResourceManager.GetString("Inspectra_Peak", resourceCulture); } }
        internal static string Inspectra_PeakFreq { get { return ResourceManager.GetString("Inspectra_PeakFreq", resourceCulture); } }
        internal static string Inspectra_PeakPhase { get { return ResourceManager.GetString("Inspectra_PeakPhase", resourceCulture); } }
        internal static string Inspectra_RMS { get { return ResourceManager.GetString("Inspectra_RMS", resourceCulture); } }
        internal static string Invalid { get { return ResourceManager.GetString("Invalid", resourceCulture); } }
        internal static string InvalidFormat { get { return ResourceManager.GetString("InvalidFormat", resourceCulture); } }
        internal static string Keyphasor { get { return ResourceManager.GetString("Keyphasor", resourceCulture); } }
        internal static string Marker { get { return ResourceManager.GetString("Marker", resourceCulture); } }
        internal static string MessageInvalidSignal { get { return ResourceManager.GetString("MessageInvalidSignal", resourceCulture); } }
        internal static string MessageInvalidSpeedTimebase { get { return ResourceManager.GetString("MessageInvalidSpeedTimebase", resourceCulture); } }
        internal static string MessageSpeedSignalNotCorrectlyConfigured { get { return ResourceManager.GetString("MessageSpeedSignalNotCorrectlyConfigured", resourceCulture); } }
        internal static string MessageTimebaseMismatch { get { return ResourceManager.GetString("MessageTimebaseMismatch", resourceCulture); } }
        internal static string MillisecondAbbreviation { get { return ResourceManager.GetString("MillisecondAbbreviation", resourceCulture); } }
        internal static string MillisecondsAbbreviation { get { return ResourceManager.GetString("MillisecondsAbbreviation", resourceCulture); } }
        internal static string None { get { return ResourceManager.GetString("None", resourceCulture); } }
        internal static string Orbit { get { return ResourceManager.GetString("Orbit", resourceCulture); } }
        internal static string PeakComment { get { return ResourceManager.GetString("PeakComment", resourceCulture); } }
        internal static string PeakFrequencyComment { get { return ResourceManager.GetString("PeakFrequencyComment", resourceCulture); } }
        internal static string PeakPhaseComment { get { return ResourceManager.GetString("PeakPhaseComment", resourceCulture); } }
        internal static string PercentageSign { get { return ResourceManager.GetString("PercentageSign", resourceCulture); } }
        internal static string ProtectionVersionUpperCase { get { return ResourceManager.GetString("ProtectionVersionUpperCase", resourceCulture); } }
        internal static string PulseTrigger { get { return ResourceManager.GetString("PulseTrigger", resourceCulture); } }
        internal static string RMSComment { get { return ResourceManager.GetString("RMSComment", resourceCulture); } }
        internal static string ResetTrigger { get { return ResourceManager.GetString("ResetTrigger", resourceCulture); } }
        internal static string Route { get { return ResourceManager.GetString("Route", resourceCulture); } }
        internal static string SecondAbbreviation { get { return ResourceManager.GetString("SecondAbbreviation", resourceCulture); } }
        internal static string SkipData { get { return ResourceManager.GetString("SkipData", resourceCulture); } }
        internal static string Spectrum { get { return ResourceManager.GetString("Spectrum", resourceCulture); } }
        internal static string Speed { get { return ResourceManager.GetString("Speed", resourceCulture); } }
        internal static string SpeedPlaceholderComment { get { return ResourceManager.GetString("SpeedPlaceholderComment", resourceCulture); } }
        internal static string StartTrigger { get { return ResourceManager.GetString("StartTrigger", resourceCulture); } }
        internal static string StopTrigger { get { return ResourceManager.GetString("StopTrigger", resourceCulture); } }
        internal static string ValueCannotBeNegative { get { return ResourceManager.GetString("ValueCannotBeNegative", resourceCulture); } }
        internal static string ValueCannotBePositive { get { return ResourceManager.GetString("ValueCannotBePositive", resourceCulture); } }
        internal static string ValueCannotBeZero { get { return ResourceManager.GetString("ValueCannotBeZero", resourceCulture); } }
    }
}
