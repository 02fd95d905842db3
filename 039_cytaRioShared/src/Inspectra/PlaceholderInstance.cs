/*
 * Scans a template string for placeholder tokens and records each as an instance with its
 * placeholder, start index, length, width and precision. A token is the placeholder character,
 * optional width digits, an optional '.' with precision digits, and an abbreviation equal to one
 * of the given placeholders ignoring case. Optional ':'-separated extra values may follow. A
 * caller-supplied creator can build the instances in place of the constructor, receiving the same
 * arguments.
 */
using System;
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
    public class PlaceholderInstance
    {
        public Placeholder Placeholder;
        public int StartIndex;
        public int Length;
        /// <summary>
        /// Width and Precision are -1 when absent or unparseable, as the parser passes them.
        /// </summary>
        public int Width;
        public int Precision;

        /// <summary>
        /// Non-empty extra values after the abbreviation; stays null when there are none.
        /// </summary>
        public string[] AdditionalInfo;
        public const char AdditionalInfoCharacter = ':';

        /// <summary>
        /// Lets callers produce instances of a derived type from the parsed values.
        /// </summary>
        public delegate PlaceholderInstance PlaceholderInstanceCreator(Placeholder placeholder, int start, int length, int width, int precision);
        
        /// <param name="placeholder">corresponding placeholder</param>
        /// <param name="start">start index of placeholder within string</param>
        /// <param name="length">length of the placeholder (including width and precision)</param>
        /// <param name="width">width of the placeholder (if defined otherwise -1</param>
        /// <param name="precision">precision of the placeholder (if defined otherwise -1</param>
        public PlaceholderInstance(Placeholder placeholder, int start, int length, int width, int precision)
        {
            this.Placeholder = placeholder;
            this.StartIndex = start;
            this.Length = length;
            this.Width = width;
            this.Precision = precision;
        }

        /// <summary>
        /// A null string throws on the Length access; an empty one gives an empty list. The outer
        /// loop only acts on placeholderChar.
        /// </summary>
        public static List<PlaceholderInstance> ParseStringWithPlaceholders(string stringWithPlaceholders, Placeholder [] placeholders, char placeholderChar, PlaceholderInstanceCreator placeholderInstanceCreater = null)
        {
            List<PlaceholderInstance> arrPlaceholderInstances = new List<PlaceholderInstance>();

            if (stringWithPlaceholders.Length == 0)
            {
                return arrPlaceholderInstances;
            }

            int counter = 0;
            while (counter < stringWithPlaceholders.Length)
            {
                char currentChar = stringWithPlaceholders[counter];
                counter++;

                if (currentChar == placeholderChar)
                {
                    string currentString;
                    // A placeholder character at the very end stops parsing.
                    if (counter >= stringWithPlaceholders.Length)
                    {
                        break;
                    }
                    currentChar = stringWithPlaceholders[counter];

                    // For a doubled placeholder character nothing is recorded here and counter is
                    // not advanced, so the second character is read again by the outer loop.
                    if (currentChar == placeholderChar) //2 place holderchars = %
                    {
                        //checked earlier
                    }
                    else
                    {
                        Placeholder matchingPlaceholder = null;
                        // placeholderStart is the index after the placeholder character;
                        // placeholderAbbreviationStart moves past each width, '.' or precision
                        // character.
                        int placeholderStart = counter; //first placeholderChar + parameters
                        int placeholderAbbreviationStart = placeholderStart;
                        currentString = string.Empty;

                        // -2 means not yet parsed and -1 unparseable; both become -1 in the
                        // instance.
                        int width = -2;
                        int precision = -2;

                        string resultWidth = string.Empty;
                        string resultPrecision = string.Empty;
                        bool isPrecision = false;

                        while (counter < stringWithPlaceholders.Length) //check for following placeholder abbreviation
                        {
                            currentChar = stringWithPlaceholders[counter];
                            
                            // Digits and '.' count as width or precision only before the first
                            // abbreviation character; after it, digits belong to the abbreviation.
                            if (currentString.Length == 0 && char.IsDigit(currentChar))
                            {
                                if (isPrecision)
                                {
                                    resultPrecision += currentChar.ToString();
                                }
                                else
                                {
                                    resultWidth += currentChar.ToString();
                                }

                                placeholderAbbreviationStart++;
                            }
                            else if (currentString.Length == 0 && currentChar == '.')
                            {
                                // A '.' ends the width: its digits are parsed now, and a failed
                                // parse, e.g. on overflow, gives -1.
                                if (resultWidth.Length > 0 && !int.TryParse(resultWidth, out width))
                                {
                                    width = -1;
                                }

                                isPrecision = true;
                                placeholderAbbreviationStart++;
                            }
                            else
                            {
                                // Width and precision are parsed at the first abbreviation
                                // character; the -2 checks skip a width already parsed at '.'.
                                if (resultPrecision.Length > 0 && precision == -2 && !int.TryParse(resultPrecision, out precision))
                                {
                                    precision = -1;
                                }

                                if (resultWidth.Length > 0 && width == -2 && !int.TryParse(resultWidth, out width))
                                {
                                    width = -1;
                                }

                                currentString += currentChar.ToString();

                                // The candidate is the first array entry whose abbreviation begins
                                // with all characters read so far, ignoring case with invariant
                                // culture; the scan continues while such an entry exists.
                                Placeholder ph = Array.Find(placeholders, x => x.Abbreviation.StartsWith(currentString, StringComparison.InvariantCultureIgnoreCase));

                                if (ph == null)
                                {
                                    // The breaking character is not consumed, so the outer loop
                                    // examines it next, letting a placeholder follow directly.
                                    break;
                                }
                            
                                matchingPlaceholder = ph;
                            }

                            counter++;
                        }

                        // The characters read must equal the candidate's full abbreviation,
                        // ignoring case; a prefix alone records nothing.
                        int abbreviationLength = (counter - placeholderAbbreviationStart);

                        if (matchingPlaceholder != null && 
                            string.Compare(matchingPlaceholder.Abbreviation, stringWithPlaceholders.Substring(placeholderAbbreviationStart, abbreviationLength), true) == 0)
                        {
                            if (placeholderAbbreviationStart - 1 >= 0)
                            {
                                int placeholderStartIndex = placeholderStart - 1;
                                // E.g. "%8.2f" with abbreviation "f": placeholderStart 1,
                                // abbreviation start 4, counter ends at 5, giving start 0, length
                                // 5, width 8, precision 2.
                                int placeholderLength = counter - placeholderStart + 1;

                                PlaceholderInstance placeholderInstance;
                                
                                if (placeholderInstanceCreater == null)
                                {
                                    // Negative sentinels are passed as -1 on both creation paths.
                                    placeholderInstance = new PlaceholderInstance(matchingPlaceholder, placeholderStartIndex, placeholderLength,
                                        width < 0 ? -1 : width, precision < 0 ? -1 : precision);
                                }
                                else
                                {
                                    placeholderInstance = placeholderInstanceCreater(matchingPlaceholder, placeholderStartIndex, placeholderLength,
                                        width < 0 ? -1 : width, precision < 0 ? -1 : precision);
                                }
                                
                                // check for options like :someThing || :someThing%
                                int additionalInfoStartIndexInStringWithPlaceholders = placeholderAbbreviationStart + abbreviationLength;
                                // Extra info exists only when ':' directly follows the
                                // abbreviation.
                                if (additionalInfoStartIndexInStringWithPlaceholders < stringWithPlaceholders.Length && stringWithPlaceholders[additionalInfoStartIndexInStringWithPlaceholders] == PlaceholderInstance.AdditionalInfoCharacter)
                                {
                                    // search for end of additional info
                                    int indexOfLineFeed = stringWithPlaceholders.IndexOf("\t", placeholderAbbreviationStart + abbreviationLength);
                                    int indexOfCarriageReturn = stringWithPlaceholders.IndexOf("\r", placeholderAbbreviationStart + abbreviationLength);
                                    int indexOfSpace = stringWithPlaceholders.IndexOf(" ", placeholderAbbreviationStart + abbreviationLength);
                                    int indexOfNextPlaceholder = stringWithPlaceholders.IndexOf(Placeholder.PlaceholderCharacter, placeholderAbbreviationStart + abbreviationLength);
                                    // Extra info ends at the nearest tab, carriage return, space
                                    // or Placeholder.PlaceholderCharacter, which is '%' whatever
                                    // placeholderChar was passed; without one it runs to the
                                    // string's end.
                                    int endOfAdditionalInfo = Int32.MaxValue;

                                    if (indexOfLineFeed >= 0)
                                    {
                                        endOfAdditionalInfo = Math.Min(endOfAdditionalInfo, indexOfLineFeed);
                                    }

                                    if (indexOfCarriageReturn >= 0)
                                    {
                                        endOfAdditionalInfo = Math.Min(endOfAdditionalInfo, indexOfCarriageReturn);
                                    }

                                    if (indexOfSpace >= 0)
                                    {
                                        endOfAdditionalInfo = Math.Min(endOfAdditionalInfo, indexOfSpace);
                                    }

                                    if (indexOfNextPlaceholder >= 0)
                                    {
                                        endOfAdditionalInfo = Math.Min(endOfAdditionalInfo, indexOfNextPlaceholder);
                                    }

                                    if (endOfAdditionalInfo == Int32.MaxValue || endOfAdditionalInfo < 0)
                                    {
                                        endOfAdditionalInfo = stringWithPlaceholders.Length;
                                    }

                                    // E.g. "%val:3:abc rest" with abbreviation "val" yields
                                    // ":3:abc", split into "3" and "abc"; empty parts from the
                                    // leading ':' or from "::" are dropped.
                                    string additionalInfo = endOfAdditionalInfo <= additionalInfoStartIndexInStringWithPlaceholders ? string.Empty : stringWithPlaceholders.Substring(additionalInfoStartIndexInStringWithPlaceholders, endOfAdditionalInfo - additionalInfoStartIndexInStringWithPlaceholders);
                                    if (!string.IsNullOrEmpty(additionalInfo))
                                    {
                                        string[] split = additionalInfo.Split(new[] {PlaceholderInstance.AdditionalInfoCharacter});
                                        List<string> relevant = new List<string>();
                                        for (int i = 0; i < split.Length; i++)
                                        {
                                            if (!string.IsNullOrEmpty(split[i]))
                                            {
                                                relevant.Add(split[i]);
                                            }
                                        }
                                        placeholderInstance.AdditionalInfo = relevant.ToArray();
                                    }
                                    // Length grows over the extra info including its leading ':',
                                    // e.g. from 4 to 10 in that example; counter is not moved past
                                    // it.
                                    placeholderInstance.Length += Math.Max(0, endOfAdditionalInfo - additionalInfoStartIndexInStringWithPlaceholders);
                                }

                                arrPlaceholderInstances.Add(placeholderInstance);
                            }
                        }
                    }
                }
            }

            return arrPlaceholderInstances;
        }
    }
}
