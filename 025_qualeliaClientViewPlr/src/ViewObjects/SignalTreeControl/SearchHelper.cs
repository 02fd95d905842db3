using System;

namespace qualelia.Client.View.Plr.ViewObjects.SignalTreeControl
{
    internal class SearchHelper
    {
        public static bool MatchString(string pattern, string s)
        {
            return DoMatch(pattern, 0, s, 0);
        }

        private static bool DoMatch(string pattern, int patternIndex, string s, int sIndex)
        {
            // The string has been consumed, so the match succeeds only if the rest of the pattern
            // is empty or made up only of '*'.
            if (sIndex == s.Length)
            {
                //last character of string s has already been processed
                //the substring should match the pattern
                //if the first character of the remaining pattern is '*', skip it until the end of pattern
                if (patternIndex == pattern.Length)
                {
                    return true; // matched end of both pattern and string
                }
                else
                {
                    return CheckAllAsterisks(pattern, patternIndex);
                }
            }
            else
            {
                if (patternIndex == pattern.Length)
                {
                    return false; // non-empty string, empty pattern
                }
                else
                {
                    switch (pattern[patternIndex])
                    {
                        case '*':
                            //last character of pattern string is '*'
                            //the substring has matched the pattern
                            if (patternIndex == pattern.Length - 1)
                            {
                                return true;
                            }
                            bool match;
                            //2 recursive calls:
                            // pattern[] & s[] match for WILDCARD of length 0
                            match = DoMatch(pattern, patternIndex + 1, s, sIndex);
                            if (!match)
                            {
                                // pattern[] & s[] match for one or more chars
                                match = DoMatch(pattern, patternIndex, s, sIndex + 1);
                            }
                            return match;

                        case '?':
                            return DoMatch(pattern, patternIndex + 1, s, sIndex + 1); // match a single char

                        default:
                            //compare 2 strings by a upper case
                            return (pattern[patternIndex] == Char.ToUpper(s[sIndex])) && DoMatch(pattern, patternIndex + 1, s, sIndex + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Processes all foregoing asterisks in the substring
        /// </summary>
        /// <param name="s">current pattern to process</param>
        /// <param name="index">current position in pattern s</param>
        /// <returns>true - if all characters are '*'; false - otherwise</returns>
        static private bool CheckAllAsterisks(string s, int index)
        {
            for (int i = index; i < s.Length; i++)
            {
                if (s[i] != '*')
                {
                    return false;
                }
            }

            return true;
        }
    }
}
