/*
 * Gives markers the single abbreviation "marker" and forwards id building, parsing, recognition
 * and comment text to SpecialPlaceholderDefinition through one shared static marker context.
 * Parsing and recognition set the profile on that context for the duration of the forwarded call
 * and clear it afterwards.
 */
using cytaRio.Shared.Properties;

namespace cytaRio.Shared.Inspectra
{
    public class MarkerPlaceholderDefinition
    {
        /// <summary>
        /// marker gets null when no element matched or the element is not a CInspectraMarker;
        /// markerPlaceholderType and markerNameUsed are written only when the id starts with a
        /// known prefix followed by a colon.
        /// </summary>
        public static ExpressionInfo ParseIdToExpressionInfo(string id, InspectraProfileBase profile, ref CInspectraMarker marker, ref SpecialPlaceholderType markerPlaceholderType, ref bool markerNameUsed)
        {
            MarkerPlaceholderDefinition.specialContext.Profile = profile;
            INameAndNumber element = null;
            ExpressionInfo expressionInfo = SpecialPlaceholderDefinition.ParseIdToExpressionInfo(id, MarkerPlaceholderDefinition.specialContext, ref element, ref markerPlaceholderType, ref markerNameUsed);
            MarkerPlaceholderDefinition.specialContext.Profile = null;
            marker = element as CInspectraMarker;
            return expressionInfo;
        }

        public static string GetId(CInspectraMarker marker, SpecialPlaceholderType markerPlaceholderType, bool useMarkerNameIfPossible)
        {
            return SpecialPlaceholderDefinition.GetId(marker, markerPlaceholderType, useMarkerNameIfPossible, MarkerPlaceholderDefinition.specialContext);
        }

        public static string MarkerPlaceholderTypeToString(SpecialPlaceholderType markerPlaceholderType)
        {
            return SpecialPlaceholderDefinition.SpecialPlaceholderTypeToString(markerPlaceholderType);
        }

        /// <summary>
        /// Unlike the band version, this leaves ExcludeResultPlaceholders untouched, so the marker
        /// context keeps whatever value it holds.
        /// </summary>
        public static bool IsMarkerPlaceholder(string placeholderName, InspectraSpectrumProfile profile)
        {
            MarkerPlaceholderDefinition.specialContext.Profile = profile;
            bool result = SpecialPlaceholderDefinition.IsSpecialPlaceholder(placeholderName, MarkerPlaceholderDefinition.specialContext);
            MarkerPlaceholderDefinition.specialContext.Profile = null;
            return result;
        }

        /// <summary>
        /// Puts the name after "marker:" when the flag is set and the name is valid, otherwise
        /// markerNumber, e.g. marker 4 gives "marker:4"; an empty string comes back if the context
        /// offers no center abbreviation.
        /// </summary>
        public static string GetCenterMarkerId(int markerNumber, string markerName, bool useMarkerNameIfPossible)
        {
            return SpecialPlaceholderDefinition.GetCenterId(markerNumber, markerName, useMarkerNameIfPossible, MarkerPlaceholderDefinition.specialContext);
        }

        public static string GetCenterMarkerComment(int markerNumber, string markerName)
        {
            return SpecialPlaceholderDefinition.GetCenterComment(markerNumber, markerName, MarkerPlaceholderDefinition.specialContext);
        }

        public static string ReplaceMarkerNumberOrNameInMarkerPlaceholder(string markerPlaceholder, string markerName, int markerNumber, bool useMarkerNameIfPossible)
        {
            return SpecialPlaceholderDefinition.ReplaceNumberOrNameInSpecialPlaceholder(markerPlaceholder, markerName, markerNumber, useMarkerNameIfPossible, MarkerPlaceholderDefinition.specialContext);
        }

        /// <summary>
        /// The abbreviation is assigned before StaticInit because the context is built from its
        /// value.
        /// </summary>
        static MarkerPlaceholderDefinition()
        {
            MarkerPlaceholderDefinition.CenterMarkerAbbreviation = "marker";
            MarkerPlaceholderDefinition.StaticInit();
        }

        private static void StaticInit()
        {
            MarkerPlaceholderDefinition.specialContext = new SpecialMarkerContext(MarkerPlaceholderDefinition.CenterMarkerAbbreviation);
            MarkerPlaceholderDefinition.specialContext.ElementName = Resources.Marker;
        }

        public static string CenterMarkerAbbreviation;

        public static SpecialContext specialContext;
    }
}
