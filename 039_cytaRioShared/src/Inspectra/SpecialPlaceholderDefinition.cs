/*
 * Resolves and builds placeholder ids of the form abbreviation:number or abbreviation:name for
 * bands, markers and computation signals. A SpecialContext carries the abbreviations, the element
 * name and an optional profile; each method tests which context subtype it was given with as-casts
 * and consults only the abbreviations that subtype offers. Parsing and recognition strip the
 * matching prefix and accept either a plain decimal number or a valid name, which is looked up
 * among the context's elements. The Get*Id builders produce the reverse text, the Get*Comment
 * methods build display text from resource formats, and the replace method rebuilds an id with a
 * new number or name while keeping its type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using cytaRio.Shared.Properties;

namespace cytaRio.Shared.Inspectra
{
    public class SpecialPlaceholderDefinition
    {
        /// <summary>
        /// Picks the placeholder type by testing the id against each abbreviation the context
        /// offers, followed by a colon, and hands the rest to the helper. The colon keeps the
        /// prefixes apart, e.g. "pf:2" does not start with "p:", so the order of the checks does
        /// not matter for distinct abbreviations. specialPlaceholderType is written only when a
        /// prefix matched.
        /// </summary>
        public static ExpressionInfo ParseIdToExpressionInfo(string id, SpecialContext context, ref INameAndNumber element, ref SpecialPlaceholderType specialPlaceholderType, ref bool nameUsed)
        {
            SpecialContext2 specialContext2 = context as SpecialContext2;
            // Empty or null abbreviations are skipped; an empty one would otherwise match every id
            // that begins with a colon.
            if (specialContext2 != null && !string.IsNullOrEmpty(specialContext2.CenterAbbreviation) && id.StartsWith(specialContext2.CenterAbbreviation + ":"))
            {
                specialPlaceholderType = SpecialPlaceholderType.Center;
                return ParseIdToExpressionInfoHelp(id, context, ref element, ref nameUsed, specialPlaceholderType, specialContext2.CenterAbbreviation);
            }
            // A context without band abbreviations skips all six checks below.
            SpecialBandContext specialBandContext = context as SpecialBandContext;
            if (specialBandContext != null)
            {
                if (!string.IsNullOrEmpty(specialBandContext.DeltaAbbreviation) && id.StartsWith(specialBandContext.DeltaAbbreviation + ":"))
                {
                    specialPlaceholderType = SpecialPlaceholderType.Delta;
                    return ParseIdToExpressionInfoHelp(id, context, ref element, ref nameUsed, specialPlaceholderType, specialBandContext.DeltaAbbreviation);
                }
                if (!string.IsNullOrEmpty(specialBandContext.PeakAbbreviation) && id.StartsWith(specialBandContext.PeakAbbreviation + ":"))
                {
                    specialPlaceholderType = SpecialPlaceholderType.Peak;
                    return ParseIdToExpressionInfoHelp(id, context, ref element, ref nameUsed, specialPlaceholderType, specialBandContext.PeakAbbreviation);
                }
                if (!string.IsNullOrEmpty(specialBandContext.PeakFrequencyAbbreviation) && id.StartsWith(specialBandContext.PeakFrequencyAbbreviation + ":"))
                {
                    specialPlaceholderType = SpecialPlaceholderType.PeakFrequency;
                    return ParseIdToExpressionInfoHelp(id, context, ref element, ref nameUsed, specialPlaceholderType, specialBandContext.PeakFrequencyAbbreviation);
                }
                if (!string.IsNullOrEmpty(specialBandContext.RMSAbbreviation) && id.StartsWith(specialBandContext.RMSAbbreviation + ":"))
                {
                    specialPlaceholderType = SpecialPlaceholderType.RMS;
                    return ParseIdToExpressionInfoHelp(id, context, ref element, ref nameUsed, specialPlaceholderType, specialBandContext.RMSAbbreviation);
                }
                if (!string.IsNullOrEmpty(specialBandContext.PeakPhaseAbbreviation) && id.StartsWith(specialBandContext.PeakPhaseAbbreviation + ":"))
                {
                    specialPlaceholderType = SpecialPlaceholderType.PeakPhase;
                    return ParseIdToExpressionInfoHelp(id, context, ref element, ref nameUsed, specialPlaceholderType, specialBandContext.PeakPhaseAbbreviation);
                }
                if (!string.IsNullOrEmpty(specialBandContext.CrestAbbreviation) && id.StartsWith(specialBandContext.CrestAbbreviation + ":"))
                {
                    specialPlaceholderType = SpecialPlaceholderType.Crest;
                    return ParseIdToExpressionInfoHelp(id, context, ref element, ref nameUsed, specialPlaceholderType, specialBandContext.CrestAbbreviation);
                }
            }
            // Computation contexts expose two abbreviations selected by a bool: true for analog
            // signals and false for digital, matching how GetId maps AnalogSignal and
            // DigitalSignal.
            SpecialComputationContext specialComputationContext = context as SpecialComputationContext;
            if (specialComputationContext != null)
            {
                // GetAbbreviation is called again for the helper, which repeats the prefix test,
                // so it has to return the same string both times.
                if (id.StartsWith(specialComputationContext.GetAbbreviation(true) + ":"))
                {
                    specialPlaceholderType = specialComputationContext.GetSpecialPlaceholderType(true);
                    return ParseIdToExpressionInfoHelp(id, context, ref element, ref nameUsed, specialPlaceholderType, specialComputationContext.GetAbbreviation(true));
                }
                if (id.StartsWith(specialComputationContext.GetAbbreviation(false) + ":"))
                {
                    specialPlaceholderType = specialComputationContext.GetSpecialPlaceholderType(false);
                    return ParseIdToExpressionInfoHelp(id, context, ref element, ref nameUsed, specialPlaceholderType, specialComputationContext.GetAbbreviation(false));
                }
            }
            // No prefix matched: element, type and nameUsed keep the values the caller passed in.
            return null;
        }

        /// <summary>
        /// Resolves the text after "abbreviation:" either as a number through context.GetElement or
        /// as a name by scanning context.GetElements. nameUsed is reset first, so it ends true only
        /// after a successful name lookup.
        /// </summary>
        public static ExpressionInfo ParseIdToExpressionInfoHelp(string id, SpecialContext context, ref INameAndNumber element, ref bool nameUsed, SpecialPlaceholderType specialPlaceholderType, string abbreviation)
        {
            nameUsed = false;
            if (!string.IsNullOrEmpty(abbreviation) && id.StartsWith(abbreviation + ":"))
            {
                int num;
                // Skips the abbreviation and its colon, e.g. "rms:12" with "rms" leaves "12".
                string text = id.Substring(abbreviation.Length + 1);
                // Only canonical numbers take the number path. Leading zeros are refused unless
                // the text is exactly "0", so "07" is tried as a name instead.
                // NumberStyles.Integer still allows a leading sign and surrounding white space, so
                // "-1" and " 3" parse here.
                if ((text.TrimStart(new char[] { '0' }).Equals(text) || text == "0") && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out num))
                {
                    // When GetElement finds nothing, element is left null and the method returns
                    // null without trying the name path.
                    element = context.GetElement(num, specialPlaceholderType);
                    if (element != null)
                    {
                        return element.GetExpressionInfo(specialPlaceholderType);
                    }
                    return null;
                }
                // The name lookup uses string.Compare with ignoreCase, which compares under the
                // current culture, and stops at the first element whose name matches, so among
                // duplicate names the earliest one wins.
                if (PlaceholderDefinition.IsValidNameInSpecialPlaceholder(text))
                {
                    foreach (INameAndNumber nameAndNumber in context.GetElements())
                    {
                        if (string.Compare(text, nameAndNumber.Name, true) == 0)
                        {
                            nameUsed = true;
                            element = nameAndNumber;
                            if (nameAndNumber != null)
                            {
                                return nameAndNumber.GetExpressionInfo(specialPlaceholderType);
                            }
                            break;
                        }
                    }
                }
            }
            // Reached for a prefix that does not match, text that is neither a canonical number
            // nor a valid name, or a name that no element carries.
            return null;
        }

        /// <summary>
        /// Dispatches on the type to the matching id builder, using the element's number and name.
        /// Any other type yields an empty string, and each builder also yields an empty string when
        /// the context lacks the subtype it needs.
        /// </summary>
        public static string GetId(INameAndNumber element, SpecialPlaceholderType specialPlaceholderType, bool useNameIfPossible, SpecialContext context)
        {
            // For each listed type the element's Number and Name are read, so a null element
            // throws here.
            if (specialPlaceholderType == SpecialPlaceholderType.Center)
            {
                return SpecialPlaceholderDefinition.GetCenterId(element.Number, element.Name, useNameIfPossible, context);
            }
            if (specialPlaceholderType == SpecialPlaceholderType.Delta)
            {
                return SpecialPlaceholderDefinition.GetDeltaId(element.Number, element.Name, useNameIfPossible, context);
            }
            if (specialPlaceholderType == SpecialPlaceholderType.Peak)
            {
                return SpecialPlaceholderDefinition.GetPeakId(element.Number, element.Name, useNameIfPossible, context);
            }
            if (specialPlaceholderType == SpecialPlaceholderType.RMS)
            {
                return SpecialPlaceholderDefinition.GetRMSId(element.Number, element.Name, useNameIfPossible, context);
            }
            if (specialPlaceholderType == SpecialPlaceholderType.PeakFrequency)
            {
                return SpecialPlaceholderDefinition.GetPeakFrequencyId(element.Number, element.Name, useNameIfPossible, context);
            }
            if (specialPlaceholderType == SpecialPlaceholderType.PeakPhase)
            {
                return SpecialPlaceholderDefinition.GetPeakPhaseId(element.Number, element.Name, useNameIfPossible, context);
            }
            if (specialPlaceholderType == SpecialPlaceholderType.Crest)
            {
                return SpecialPlaceholderDefinition.GetCrestId(element.Number, element.Name, useNameIfPossible, context);
            }
            if (specialPlaceholderType == SpecialPlaceholderType.AnalogSignal)
            {
                return SpecialPlaceholderDefinition.GetComputationSignalId(element.Number, element.Name, useNameIfPossible, context, true);
            }
            if (specialPlaceholderType == SpecialPlaceholderType.DigitalSignal)
            {
                return SpecialPlaceholderDefinition.GetComputationSignalId(element.Number, element.Name, useNameIfPossible, context, false);
            }
            return string.Empty;
        }

        /// <summary>
        /// Maps a type to its localized label; unlisted types give an empty string.
        /// </summary>
        public static string SpecialPlaceholderTypeToString(SpecialPlaceholderType specialPlaceholderType)
        {
            if (specialPlaceholderType == SpecialPlaceholderType.Center)
            {
                return Resources.CenterFreq;
            }
            if (specialPlaceholderType == SpecialPlaceholderType.Delta)
            {
                return Resources.DeltaFreq;
            }
            if (specialPlaceholderType == SpecialPlaceholderType.Peak)
            {
                return Resources.Inspectra_Peak;
            }
            if (specialPlaceholderType == SpecialPlaceholderType.RMS)
            {
                return Resources.Inspectra_RMS;
            }
            if (specialPlaceholderType == SpecialPlaceholderType.PeakFrequency)
            {
                return Resources.Inspectra_PeakFreq;
            }
            if (specialPlaceholderType == SpecialPlaceholderType.PeakPhase)
            {
                return Resources.Inspectra_PeakPhase;
            }
            if (specialPlaceholderType == SpecialPlaceholderType.Crest)
            {
                return Resources.Inspectra_Crest;
            }
            if (specialPlaceholderType == SpecialPlaceholderType.AnalogSignal)
            {
                return Resources.Analog;
            }
            if (specialPlaceholderType == SpecialPlaceholderType.DigitalSignal)
            {
                return Resources.Digital;
            }
            return string.Empty;
        }

        /// <summary>
        /// Recognises a placeholder without resolving it to an expression. Center and delta forms
        /// are tested regardless of the flag, while the peak, RMS, peak-frequency, phase, crest and
        /// both computation-signal forms count only when ExcludeResultPlaceholders is false.
        /// </summary>
        public static bool IsSpecialPlaceholder(string placeholderName, SpecialContext context)
        {
            SpecialContext2 specialContext2 = context as SpecialContext2;
            if (specialContext2 != null && !string.IsNullOrEmpty(specialContext2.CenterAbbreviation) && placeholderName.StartsWith(specialContext2.CenterAbbreviation + ":"))
            {
                return SpecialPlaceholderDefinition.IsSpecialPlaceholderHelp(placeholderName, specialContext2, specialContext2.CenterAbbreviation);
            }
            // Delta lies outside the exclude check, so delta ids stay recognisable when result
            // placeholders are excluded.
            SpecialBandContext specialBandContext = context as SpecialBandContext;
            if (specialBandContext != null && !string.IsNullOrEmpty(specialBandContext.DeltaAbbreviation) && placeholderName.StartsWith(specialBandContext.DeltaAbbreviation + ":"))
            {
                return SpecialPlaceholderDefinition.IsSpecialPlaceholderHelp(placeholderName, context, specialBandContext.DeltaAbbreviation);
            }
            // With the flag set, a crest id returns false here even when the band context defines
            // the crest abbreviation.
            if (!context.ExcludeResultPlaceholders)
            {
                if (specialBandContext != null)
                {
                    if (!string.IsNullOrEmpty(specialBandContext.PeakAbbreviation) && placeholderName.StartsWith(specialBandContext.PeakAbbreviation + ":"))
                    {
                        return SpecialPlaceholderDefinition.IsSpecialPlaceholderHelp(placeholderName, specialBandContext, specialBandContext.PeakAbbreviation);
                    }
                    if (!string.IsNullOrEmpty(specialBandContext.RMSAbbreviation) && placeholderName.StartsWith(specialBandContext.RMSAbbreviation + ":"))
                    {
                        return SpecialPlaceholderDefinition.IsSpecialPlaceholderHelp(placeholderName, specialBandContext, specialBandContext.RMSAbbreviation);
                    }
                    if (!string.IsNullOrEmpty(specialBandContext.PeakFrequencyAbbreviation) && placeholderName.StartsWith(specialBandContext.PeakFrequencyAbbreviation + ":"))
                    {
                        return SpecialPlaceholderDefinition.IsSpecialPlaceholderHelp(placeholderName, specialBandContext, specialBandContext.PeakFrequencyAbbreviation);
                    }
                    if (!string.IsNullOrEmpty(specialBandContext.PeakPhaseAbbreviation) && placeholderName.StartsWith(specialBandContext.PeakPhaseAbbreviation + ":"))
                    {
                        return SpecialPlaceholderDefinition.IsSpecialPlaceholderHelp(placeholderName, specialBandContext, specialBandContext.PeakPhaseAbbreviation);
                    }
                    if (!string.IsNullOrEmpty(specialBandContext.CrestAbbreviation) && placeholderName.StartsWith(specialBandContext.CrestAbbreviation + ":"))
                    {
                        return SpecialPlaceholderDefinition.IsSpecialPlaceholderHelp(placeholderName, specialBandContext, specialBandContext.CrestAbbreviation);
                    }
                }
                // The computation-signal forms are also treated as result placeholders and are
                // skipped when the flag is set.
                SpecialComputationContext specialComputationContext = context as SpecialComputationContext;
                if (specialComputationContext != null)
                {
                    if (!string.IsNullOrEmpty(specialComputationContext.GetAbbreviation(true)) && placeholderName.StartsWith(specialComputationContext.GetAbbreviation(true) + ":"))
                    {
                        return SpecialPlaceholderDefinition.IsSpecialPlaceholderHelp(placeholderName, context, specialComputationContext.GetAbbreviation(true));
                    }
                    if (!string.IsNullOrEmpty(specialComputationContext.GetAbbreviation(false)) && placeholderName.StartsWith(specialComputationContext.GetAbbreviation(false) + ":"))
                    {
                        return SpecialPlaceholderDefinition.IsSpecialPlaceholderHelp(placeholderName, context, specialComputationContext.GetAbbreviation(false));
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A canonical number is accepted without checking that such an element exists, e.g.
        /// abbreviation:99 is true even with fewer elements. A valid name is accepted outright when
        /// no profile is set; otherwise an element must carry exactly that name. This comparison is
        /// case-sensitive, unlike the lookup in ParseIdToExpressionInfoHelp, so a name with
        /// different casing is rejected here.
        /// </summary>
        public static bool IsSpecialPlaceholderHelp(string placeholderName, SpecialContext context, string abbreviation)
        {
            int num = -1;
            // num serves only as the out target of TryParse; its value is never read.
            if (!string.IsNullOrEmpty(abbreviation) && placeholderName.StartsWith(abbreviation + ":"))
            {
                string text = placeholderName.Substring(abbreviation.Length + 1);
                if ((text.TrimStart(new char[] { '0' }).Equals(text) || text == "0") && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out num))
                {
                    return true;
                }
                if (PlaceholderDefinition.IsValidNameInSpecialPlaceholder(text))
                {
                    // Without a profile the element list is not consulted, so any syntactically
                    // valid name counts.
                    if (context.Profile == null)
                    {
                        return true;
                    }
                    using (IEnumerator<INameAndNumber> enumerator = context.GetElements().GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            // string.Equals is an ordinal, case-sensitive comparison.
                            if (enumerator.Current.Name.Equals(text))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds an analog id (bAnalog true) or a digital one, and gives an empty string when the
        /// context is not a computation context. The name is used only when requested and valid,
        /// otherwise the number, e.g. 5 with useNameIfPossible false gives the abbreviation, a
        /// colon and 5.
        /// </summary>
        public static string GetComputationSignalId(int number, string name, bool useNameIfPossible, SpecialContext context, bool bAnalog)
        {
            SpecialComputationContext specialComputationContext = context as SpecialComputationContext;
            if (specialComputationContext == null)
            {
                return string.Empty;
            }
            if (useNameIfPossible && PlaceholderDefinition.IsValidNameInSpecialPlaceholder(name))
            {
                return specialComputationContext.GetAbbreviation(bAnalog) + ":" + name;
            }
            return specialComputationContext.GetAbbreviation(bAnalog) + ":" + number.ToString();
        }

        /// <summary>
        /// Same rule as the other id builders: an empty string for a context that is not a
        /// SpecialContext2, the name after the colon when requested and valid, otherwise the
        /// number. For example, number 2 with an invalid name gives abbreviation:2 even when
        /// useNameIfPossible is true.
        /// </summary>
        public static string GetCenterId(int number, string name, bool useNameIfPossible, SpecialContext context)
        {
            SpecialContext2 specialContext2 = context as SpecialContext2;
            if (specialContext2 == null)
            {
                return string.Empty;
            }
            if (useNameIfPossible && PlaceholderDefinition.IsValidNameInSpecialPlaceholder(name))
            {
                return specialContext2.CenterAbbreviation + ":" + name;
            }
            return specialContext2.CenterAbbreviation + ":" + number.ToString();
        }

        /// <summary>
        /// This and the four builders that follow differ only in which SpecialBandContext
        /// abbreviation they use; a context of another type gives an empty string.
        /// </summary>
        public static string GetDeltaId(int number, string name, bool useNameIfPossible, SpecialContext context)
        {
            SpecialBandContext specialBandContext = context as SpecialBandContext;
            if (specialBandContext == null)
            {
                return string.Empty;
            }
            if (useNameIfPossible && PlaceholderDefinition.IsValidNameInSpecialPlaceholder(name))
            {
                return specialBandContext.DeltaAbbreviation + ":" + name;
            }
            return specialBandContext.DeltaAbbreviation + ":" + number.ToString();
        }

        public static string GetPeakId(int number, string name, bool useNameIfPossible, SpecialContext context)
        {
            SpecialBandContext specialBandContext = context as SpecialBandContext;
            if (specialBandContext == null)
            {
                return string.Empty;
            }
            if (useNameIfPossible && PlaceholderDefinition.IsValidNameInSpecialPlaceholder(name))
            {
                return specialBandContext.PeakAbbreviation + ":" + name;
            }
            return specialBandContext.PeakAbbreviation + ":" + number.ToString();
        }

        public static string GetRMSId(int number, string name, bool useNameIfPossible, SpecialContext context)
        {
            SpecialBandContext specialBandContext = context as SpecialBandContext;
            if (specialBandContext == null)
            {
                return string.Empty;
            }
            if (useNameIfPossible && PlaceholderDefinition.IsValidNameInSpecialPlaceholder(name))
            {
                return specialBandContext.RMSAbbreviation + ":" + name;
            }
            return specialBandContext.RMSAbbreviation + ":" + number.ToString();
        }

        public static string GetPeakFrequencyId(int number, string name, bool useNameIfPossible, SpecialContext context)
        {
            SpecialBandContext specialBandContext = context as SpecialBandContext;
            if (specialBandContext == null)
            {
                return string.Empty;
            }
            if (useNameIfPossible && PlaceholderDefinition.IsValidNameInSpecialPlaceholder(name))
            {
                return specialBandContext.PeakFrequencyAbbreviation + ":" + name;
            }
            return specialBandContext.PeakFrequencyAbbreviation + ":" + number.ToString();
        }

        public static string GetPeakPhaseId(int number, string name, bool useNameIfPossible, SpecialContext context)
        {
            SpecialBandContext specialBandContext = context as SpecialBandContext;
            if (specialBandContext == null)
            {
                return string.Empty;
            }
            if (useNameIfPossible && PlaceholderDefinition.IsValidNameInSpecialPlaceholder(name))
            {
                return specialBandContext.PeakPhaseAbbreviation + ":" + name;
            }
            return specialBandContext.PeakPhaseAbbreviation + ":" + number.ToString();
        }

        public static string GetCrestId(int number, string name, bool useNameIfPossible, SpecialContext context)
        {
            SpecialBandContext specialBandContext = context as SpecialBandContext;
            if (specialBandContext == null)
            {
                return string.Empty;
            }
            if (useNameIfPossible && PlaceholderDefinition.IsValidNameInSpecialPlaceholder(name))
            {
                return specialBandContext.CrestAbbreviation + ":" + name;
            }
            return specialBandContext.CrestAbbreviation + ":" + number.ToString();
        }

        /// <summary>
        /// Fills the CenterComment format with ElementName as argument 0 and, as argument 1, the
        /// name, or the number when the name is not valid; the other comment builders differ only
        /// in their resource format.
        /// </summary>
        public static string GetCenterComment(int number, string name, SpecialContext context)
        {
            if (PlaceholderDefinition.IsValidNameInSpecialPlaceholder(name))
            {
                return string.Format(Resources.CenterComment, context.ElementName, name);
            }
            return string.Format(Resources.CenterComment, context.ElementName, number);
        }

        public static string GetDeltaComment(int number, string name, SpecialContext context)
        {
            if (PlaceholderDefinition.IsValidNameInSpecialPlaceholder(name))
            {
                return string.Format(Resources.DeltaComment, context.ElementName, name);
            }
            return string.Format(Resources.DeltaComment, context.ElementName, number);
        }

        public static string GetPeakComment(int number, string name, SpecialContext context)
        {
            if (PlaceholderDefinition.IsValidNameInSpecialPlaceholder(name))
            {
                return string.Format(Resources.PeakComment, context.ElementName, name);
            }
            return string.Format(Resources.PeakComment, context.ElementName, number);
        }

        public static string GetRMSComment(int number, string name, SpecialContext context)
        {
            if (PlaceholderDefinition.IsValidNameInSpecialPlaceholder(name))
            {
                return string.Format(Resources.RMSComment, context.ElementName, name);
            }
            return string.Format(Resources.RMSComment, context.ElementName, number);
        }

        public static string GetPeakFrequencyComment(int number, string name, SpecialContext context)
        {
            if (PlaceholderDefinition.IsValidNameInSpecialPlaceholder(name))
            {
                return string.Format(Resources.PeakFrequencyComment, context.ElementName, name);
            }
            return string.Format(Resources.PeakFrequencyComment, context.ElementName, number);
        }

        public static string GetPeakPhaseComment(int number, string name, SpecialContext context)
        {
            if (PlaceholderDefinition.IsValidNameInSpecialPlaceholder(name))
            {
                return string.Format(Resources.PeakPhaseComment, context.ElementName, name);
            }
            return string.Format(Resources.PeakPhaseComment, context.ElementName, number);
        }

        public static string GetCrestComment(int number, string name, SpecialContext context)
        {
            if (PlaceholderDefinition.IsValidNameInSpecialPlaceholder(name))
            {
                return string.Format(Resources.CrestComment, context.ElementName, name);
            }
            return string.Format(Resources.CrestComment, context.ElementName, number);
        }

        /// <summary>
        /// Chooses the analog or digital format first; the arguments then follow the same
        /// name-or-number rule as the other comment builders.
        /// </summary>
        public static string GetComputationSignalComment(int number, string name, bool bAnalog, SpecialContext context)
        {
            string format = (bAnalog ? Resources.AnalogComputationComment : Resources.DigitalComputationComment);
            if (PlaceholderDefinition.IsValidNameInSpecialPlaceholder(name))
            {
                return string.Format(format, context.ElementName, name);
            }
            return string.Format(format, context.ElementName, number);
        }

        /// <summary>
        /// Replaces whatever follows the prefix by rebuilding an id of the same type from newNumber
        /// and name. In a context whose peak abbreviation is "p", "p:2" with newNumber 5 and
        /// useNameIfPossible false becomes "p:5", and with the flag set and a valid name it becomes
        /// p, a colon and that name.
        /// </summary>
        public static string ReplaceNumberOrNameInSpecialPlaceholder(string placeholder, string name, int newNumber, bool useNameIfPossible, SpecialContext context)
        {
            SpecialContext2 specialContext2 = context as SpecialContext2;
            if (specialContext2 != null && placeholder.StartsWith(specialContext2.CenterAbbreviation + ":"))
            {
                return SpecialPlaceholderDefinition.GetCenterId(newNumber, name, useNameIfPossible, context);
            }
            SpecialBandContext specialBandContext = context as SpecialBandContext;
            if (specialBandContext != null)
            {
                if (placeholder.StartsWith(specialBandContext.DeltaAbbreviation + ":"))
                {
                    return SpecialPlaceholderDefinition.GetDeltaId(newNumber, name, useNameIfPossible, context);
                }
                if (placeholder.StartsWith(specialBandContext.PeakAbbreviation + ":"))
                {
                    return SpecialPlaceholderDefinition.GetPeakId(newNumber, name, useNameIfPossible, context);
                }
                if (placeholder.StartsWith(specialBandContext.RMSAbbreviation + ":"))
                {
                    return SpecialPlaceholderDefinition.GetRMSId(newNumber, name, useNameIfPossible, context);
                }
                if (placeholder.StartsWith(specialBandContext.PeakFrequencyAbbreviation + ":"))
                {
                    return SpecialPlaceholderDefinition.GetPeakFrequencyId(newNumber, name, useNameIfPossible, context);
                }
                if (placeholder.StartsWith(specialBandContext.PeakPhaseAbbreviation + ":"))
                {
                    return SpecialPlaceholderDefinition.GetPeakPhaseId(newNumber, name, useNameIfPossible, context);
                }
                if (placeholder.StartsWith(specialBandContext.CrestAbbreviation + ":"))
                {
                    return SpecialPlaceholderDefinition.GetCrestId(newNumber, name, useNameIfPossible, context);
                }
            }
            SpecialComputationContext specialComputationContext = context as SpecialComputationContext;
            if (specialComputationContext != null)
            {
                if (placeholder.StartsWith(specialComputationContext.GetAbbreviation(true) + ":"))
                {
                    return SpecialPlaceholderDefinition.GetComputationSignalId(newNumber, name, useNameIfPossible, context, true);
                }
                if (placeholder.StartsWith(specialComputationContext.GetAbbreviation(false) + ":"))
                {
                    return SpecialPlaceholderDefinition.GetComputationSignalId(newNumber, name, useNameIfPossible, context, false);
                }
            }
            // Text that matches no prefix of this context is returned as given, not emptied.
            return placeholder;
        }

        /// <summary>
        /// Returns false only for the five result types Peak, RMS, PeakFrequency, PeakPhase and
        /// Crest; Center, Delta, the two signal types and any other value give true.
        /// </summary>
        public static bool RequiresExpression(SpecialPlaceholderType placeholderType)
        {
            return placeholderType != SpecialPlaceholderType.Peak && placeholderType != SpecialPlaceholderType.RMS && placeholderType != SpecialPlaceholderType.PeakFrequency && placeholderType != SpecialPlaceholderType.PeakPhase && placeholderType != SpecialPlaceholderType.Crest;
        }

        /// <summary>
        /// Maps each result type to its analog signal function; RMS, PeakPhase and Crest map to the
        /// members ending in Freq. Every type for which RequiresExpression is true falls through to
        /// Minimum, so a Minimum result does not by itself show whether a result type was passed.
        /// </summary>
        public static InspectraAnalogSignalFunction GetAnalogFunction(SpecialPlaceholderType placeholderType)
        {
            if (placeholderType == SpecialPlaceholderType.Peak)
            {
                return InspectraAnalogSignalFunction.Peak;
            }
            if (placeholderType == SpecialPlaceholderType.PeakFrequency)
            {
                return InspectraAnalogSignalFunction.PeakFrequency;
            }
            if (placeholderType == SpecialPlaceholderType.RMS)
            {
                return InspectraAnalogSignalFunction.RMSFreq;
            }
            if (placeholderType == SpecialPlaceholderType.PeakPhase)
            {
                return InspectraAnalogSignalFunction.PeakPhaseFreq;
            }
            if (placeholderType == SpecialPlaceholderType.Crest)
            {
                return InspectraAnalogSignalFunction.CrestFreq;
            }
            return InspectraAnalogSignalFunction.Minimum;
        }
    }
}
