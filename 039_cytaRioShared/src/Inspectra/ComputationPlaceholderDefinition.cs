/*
 * Passes the generic special-placeholder helpers one static computation context that all methods
 * here share. The static constructor builds that context once and labels it with the localized
 * computation resource name. Methods that need a profile set the context's Profile just before
 * delegating and set it back to null afterwards, so the profile is attached only for that call.
 * Parsing hands back the matched element through a ref parameter, cast to Computation.
 */
using cytaRio.Shared.Properties;

using qualelia.Utility;


namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// Helper class to build and parse special placeholders for computations
    /// </summary>
    public class ComputationPlaceholderDefinition
    {

        public static string ResultAbbreviationAnalog = "analog";
        public static string ResultAbbreviationDigital = "digital";

        public static ExpressionInfo ParseIdToExpressionInfo(string id, InspectraProfileBase profile,
                ref Computation c, ref SpecialPlaceholderType specialPlaceholderType, ref bool bSignalNameUsed)
        {
            // The profile is attached only while parsing and cleared right after, so the shared
            // context holds no profile between calls.
            specialContext.Profile = profile;
            INameAndNumber nn = null;
            ExpressionInfo result = SpecialPlaceholderDefinition.ParseIdToExpressionInfo(id, specialContext, ref nn, ref specialPlaceholderType, ref bSignalNameUsed);
            specialContext.Profile = null;
            // The generic parser reports any named-and-numbered element; the as cast gives null
            // when the match is not a Computation.
            c = nn as Computation;
            return result;
        }

        public static string GetId(Computation c, SpecialPlaceholderType specialPlaceholderType, bool bUseSignalNameIfPossible)
        {

            return SpecialPlaceholderDefinition.GetId(c, specialPlaceholderType, bUseSignalNameIfPossible, specialContext);
        }

        static ComputationPlaceholderDefinition()
        {
            StaticInit();
        }

        /// <summary>
        /// Shared by every static method here and created by StaticInit before any member of the
        /// class is used.
        /// </summary>
        public static SpecialContext specialContext;

        private static void StaticInit()
        {
            specialContext = new SpecialComputationContext();
            specialContext.ElementName = cytaRio.Shared.Properties.Resources.Computation;
        }

        public static string ComputationPlaceholderTypeToString(SpecialPlaceholderType p)
        {
            return SpecialPlaceholderDefinition.SpecialPlaceholderTypeToString(p);
        }

        public static bool IsComputationPlaceholder(string placeholderName, InspectraProfileBase profile)
        {
            // The same attach-then-clear of Profile as in ParseIdToExpressionInfo, so the check
            // runs against the given profile only.
            specialContext.Profile = profile;
            bool result = SpecialPlaceholderDefinition.IsSpecialPlaceholder(placeholderName, specialContext);
            specialContext.Profile = null;
            return result;
        }

        public static string GetComputationId(int signalNumber, bool bAnalog, string computationName, bool useComputationNameIfPossible)
        {
            return SpecialPlaceholderDefinition.GetComputationSignalId(signalNumber, computationName, useComputationNameIfPossible, specialContext, bAnalog);

        }

        public static string GetComputationComment(int computationNumber, string computationName, bool bAnalog)
        {
            return SpecialPlaceholderDefinition.GetComputationSignalComment(computationNumber, computationName, bAnalog, specialContext);
        }

        public static string ReplaceNumberOrNameInPlaceholder(string p, string computationName, int signalNumber, bool useComputationNameIfPossible)
        {
            return SpecialPlaceholderDefinition.ReplaceNumberOrNameInSpecialPlaceholder(p, computationName, signalNumber, useComputationNameIfPossible, specialContext );
        }
    }

}
