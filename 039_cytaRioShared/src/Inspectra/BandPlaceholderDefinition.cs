/*
 * Gives bands a fixed set of placeholder abbreviations and forwards every call to
 * SpecialPlaceholderDefinition together with one shared static band context. The static
 * constructor fills the abbreviation fields and then builds that context from them, adding the
 * localized band element name. The parse and recognition methods put the profile (and the exclude
 * flag) on the shared context just before the forwarded call and reset them after it returns. The
 * Get*BandId methods build ids made of an abbreviation, a colon and a number or name, and the
 * parse method reads such ids back.
 */
using cytaRio.Shared.Properties;

namespace cytaRio.Shared.Inspectra
{
    public class BandPlaceholderDefinition
    {
        /// <summary>
        /// Parses an id against the band abbreviations and the profile's elements. band receives
        /// the matched element cast to CInspectraBand, or null when nothing matched or the element
        /// is not a band. bandPlaceholderType and bandNameUsed are written only when the id starts
        /// with a known abbreviation and a colon.
        /// </summary>
        public static ExpressionInfo ParseIdToExpressionInfo(string id, InspectraProfileBase profile, ref CInspectraBand band, ref SpecialPlaceholderType bandPlaceholderType, ref bool bandNameUsed)
        {
            BandPlaceholderDefinition.specialContext.Profile = profile;
            INameAndNumber element = null;
            ExpressionInfo expressionInfo = SpecialPlaceholderDefinition.ParseIdToExpressionInfo(id, BandPlaceholderDefinition.specialContext, ref element, ref bandPlaceholderType, ref bandNameUsed);
            // Cleared after parsing so the shared context does not keep this profile for the other
            // forwarding methods.
            BandPlaceholderDefinition.specialContext.Profile = null;
            band = element as CInspectraBand;
            return expressionInfo;
        }

        /// <summary>
        /// Builds the id for one band and placeholder type from the band's number and name, e.g.
        /// number 3 with the flag off gives the peak abbreviation, a colon and 3.
        /// </summary>
        public static string GetId(CInspectraBand band, SpecialPlaceholderType bandPlaceholderType, bool useBandNameIfPossible)
        {
            return SpecialPlaceholderDefinition.GetId(band, bandPlaceholderType, useBandNameIfPossible, BandPlaceholderDefinition.specialContext);
        }

        public static string BandPlaceholderTypeToString(SpecialPlaceholderType bandPlaceholderType)
        {
            return SpecialPlaceholderDefinition.SpecialPlaceholderTypeToString(bandPlaceholderType);
        }

        /// <summary>
        /// With bExcludeResultPlaceholders true, the peak, RMS, peak-frequency, phase and crest
        /// forms are rejected, and only the remaining forms can match.
        /// </summary>
        public static bool IsBandPlaceholder(string placeholderName, InspectraSpectrumProfile profile, bool bExcludeResultPlaceholders)
        {
            BandPlaceholderDefinition.specialContext.Profile = profile;
            BandPlaceholderDefinition.specialContext.ExcludeResultPlaceholders = bExcludeResultPlaceholders;
            bool result = SpecialPlaceholderDefinition.IsSpecialPlaceholder(placeholderName, BandPlaceholderDefinition.specialContext);
            BandPlaceholderDefinition.specialContext.Profile = null;
            // Both settings go back to their defaults so the flag does not affect later
            // recognition through this context.
            BandPlaceholderDefinition.specialContext.ExcludeResultPlaceholders = false;
            return result;
        }

        /// <summary>
        /// A valid bandName is used only when useBandNameIfPossible is set; otherwise bandNumber
        /// follows the colon. The other Get*BandId methods follow the same rule with their own
        /// abbreviation.
        /// </summary>
        public static string GetCenterBandId(int bandNumber, string bandName, bool useBandNameIfPossible)
        {
            return SpecialPlaceholderDefinition.GetCenterId(bandNumber, bandName, useBandNameIfPossible, BandPlaceholderDefinition.specialContext);
        }

        public static string GetDeltaBandId(int bandNumber, string bandName, bool useBandNameIfPossible)
        {
            return SpecialPlaceholderDefinition.GetDeltaId(bandNumber, bandName, useBandNameIfPossible, BandPlaceholderDefinition.specialContext);
        }

        public static string GetPeakBandId(int bandNumber, string bandName, bool useBandNameIfPossible)
        {
            return SpecialPlaceholderDefinition.GetPeakId(bandNumber, bandName, useBandNameIfPossible, BandPlaceholderDefinition.specialContext);
        }

        public static string GetRMSBandId(int bandNumber, string bandName, bool useBandNameIfPossible)
        {
            return SpecialPlaceholderDefinition.GetRMSId(bandNumber, bandName, useBandNameIfPossible, BandPlaceholderDefinition.specialContext);
        }

        public static string GetPeakFrequencyBandId(int bandNumber, string bandName, bool useBandNameIfPossible)
        {
            return SpecialPlaceholderDefinition.GetPeakFrequencyId(bandNumber, bandName, useBandNameIfPossible, BandPlaceholderDefinition.specialContext);
        }

        public static string GetPeakPhaseBandId(int bandNumber, string bandName, bool useBandNameIfPossible)
        {
            return SpecialPlaceholderDefinition.GetPeakPhaseId(bandNumber, bandName, useBandNameIfPossible, BandPlaceholderDefinition.specialContext);
        }

        public static string GetCrestBandId(int bandNumber, string bandName, bool useBandNameIfPossible)
        {
            return SpecialPlaceholderDefinition.GetCrestId(bandNumber, bandName, useBandNameIfPossible, BandPlaceholderDefinition.specialContext);
        }

        /// <summary>
        /// Unlike the id builders, the comment builders take no flag: a valid bandName is always
        /// preferred over bandNumber in the resource text.
        /// </summary>
        public static string GetCenterBandComment(int bandNumber, string bandName)
        {
            return SpecialPlaceholderDefinition.GetCenterComment(bandNumber, bandName, BandPlaceholderDefinition.specialContext);
        }

        public static string GetDeltaBandComment(int bandNumber, string bandName)
        {
            return SpecialPlaceholderDefinition.GetDeltaComment(bandNumber, bandName, BandPlaceholderDefinition.specialContext);
        }

        public static string GetPeakBandComment(int bandNumber, string bandName)
        {
            return SpecialPlaceholderDefinition.GetPeakComment(bandNumber, bandName, BandPlaceholderDefinition.specialContext);
        }

        public static string GetRMSBandComment(int bandNumber, string bandName)
        {
            return SpecialPlaceholderDefinition.GetRMSComment(bandNumber, bandName, BandPlaceholderDefinition.specialContext);
        }

        public static string GetPeakFrequencyBandComment(int bandNumber, string bandName)
        {
            return SpecialPlaceholderDefinition.GetPeakFrequencyComment(bandNumber, bandName, BandPlaceholderDefinition.specialContext);
        }

        public static string GetPeakPhaseBandComment(int bandNumber, string bandName)
        {
            return SpecialPlaceholderDefinition.GetPeakPhaseComment(bandNumber, bandName, BandPlaceholderDefinition.specialContext);
        }

        public static string GetCrestBandComment(int bandNumber, string bandName)
        {
            return SpecialPlaceholderDefinition.GetCrestComment(bandNumber, bandName, BandPlaceholderDefinition.specialContext);
        }

        /// <summary>
        /// Rebuilds the id with the same placeholder type from newBandNumber or bandName; text with
        /// no recognised prefix comes back unchanged.
        /// </summary>
        public static string ReplaceBandNumberOrNameInBandPlaceholder(string bandPlaceholder, string bandName, int newBandNumber, bool useBandNameIfPossible)
        {
            return SpecialPlaceholderDefinition.ReplaceNumberOrNameInSpecialPlaceholder(bandPlaceholder, bandName, newBandNumber, useBandNameIfPossible, BandPlaceholderDefinition.specialContext);
        }

        static BandPlaceholderDefinition()
        {
            BandPlaceholderDefinition.CenterBandAbbreviation = "center";
            BandPlaceholderDefinition.DeltaBandAbbreviation = "delta";
            BandPlaceholderDefinition.PeakBandAbbreviation = "p";
            BandPlaceholderDefinition.PeakFrequencyBandAbbreviation = "pf";
            BandPlaceholderDefinition.RMSBandAbbreviation = "rms";
            BandPlaceholderDefinition.PeakPhaseAbbreviation = "phase";
            BandPlaceholderDefinition.CrestBandAbbreviation = "crest";
            BandPlaceholderDefinition.StaticInit();
        }

        private static void StaticInit()
        {
            // The arguments are positional, and here RMS precedes peak frequency, unlike the field
            // assignments above, so they must follow the constructor's parameter order rather than
            // the field list.
            BandPlaceholderDefinition.specialContext = new SpecialBandContext(BandPlaceholderDefinition.CenterBandAbbreviation, BandPlaceholderDefinition.DeltaBandAbbreviation, BandPlaceholderDefinition.PeakBandAbbreviation, BandPlaceholderDefinition.RMSBandAbbreviation, BandPlaceholderDefinition.PeakFrequencyBandAbbreviation, BandPlaceholderDefinition.PeakPhaseAbbreviation, BandPlaceholderDefinition.CrestBandAbbreviation);
            BandPlaceholderDefinition.specialContext.ElementName = Resources.Band;
        }

        /// <summary>
        /// The context is built from these values during type initialization; assigning a field
        /// later changes only the field, not the ids the context builds or parses.
        /// </summary>
        public static string CenterBandAbbreviation;

        public static string DeltaBandAbbreviation;

        public static string PeakBandAbbreviation;

        public static string PeakFrequencyBandAbbreviation;

        public static string RMSBandAbbreviation;

        public static string PeakPhaseAbbreviation;

        public static string CrestBandAbbreviation;

        public static SpecialContext specialContext;
    }
}
