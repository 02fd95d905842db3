using System;

namespace qualelia.Utility
{
    /// <summary>
    /// Wildcard matching with '*' and '?'. Each character of s is upper-cased before comparison,
    /// but the pattern is not. Pattern letters must therefore be upper case: "AB*" matches "abc",
    /// while "ab*" never does.
    /// </summary>
    public static class SearchHelper
    {
        public static bool MatchString(string pattern, string s)
        {
            return DoMatch(pattern, 0, s, 0);
        }

        /// <summary>
        /// Recursive matcher, so recursion depth grows with the length of s. Each '*' branches into
        /// two tries.
        /// </summary>
        private static bool DoMatch(string pattern, int patternIndex, string s, int sIndex)
        {
            // End-of-string detection is done at the beginning ...

            if (sIndex == s.Length)
            {
                // If we're at the end of the string, either the pattern should
                // be done, or only asterisks may remain in it
                if (patternIndex == pattern.Length)
                    return true;
                // Trailing stars can match the empty remainder, so "A**" matches "a".
                return CheckAllAsterisks(pattern, patternIndex);
            }
            else if (patternIndex == pattern.Length)
            {
                // If we still have text, but are done with the pattern, it
                // must mean we've failed
                return false;
            }

            bool bResult;

            // Otherwise we're dealing with more interesing pattern chars ...
            switch (pattern[patternIndex])
            {
                case '*':
                    // A '*' must match zero or more characters. We accomplish this
                    // by simply cycling through the remaining pairs of (pattern,
                    // string) - perhaps terminating early with a 'true'.
                    // However, if the '*' is last, we know everything matches, so
                    // no point in looking further!

                    if (patternIndex == pattern.Length - 1)
                        return true;

                    // The next pattern character needs to match the current string
                    bResult = DoMatch(pattern, patternIndex + 1, s, sIndex);

                    // Tries matching zero characters first, then consumes one more character of s
                    // and keeps the star. Example: "A*C" against "abxc" lets the star absorb "bx".
                    if (!bResult)
                        // Or the next string character
                        bResult = DoMatch(pattern, patternIndex, s, sIndex + 1);

                    return bResult;

                case '?':
                    // A '?' matches (exactly) one character - easy!
                    return DoMatch(pattern, patternIndex + 1, s, sIndex + 1);

                // Char.ToUpper uses the current culture.
                default:
                    // "Normal" characters are easy, too. No wildcards or more fancy
                    // backslash constructs here!
                    if (pattern[patternIndex] != Char.ToUpper(s[sIndex]))
                        return false;
                    // Otherwise move right ...
                    return DoMatch(pattern, patternIndex + 1, s, sIndex + 1);
            }
        }

        /// <summary>
        /// Here s is the pattern, not the text being matched.
        /// </summary>
        private static bool CheckAllAsterisks(string s, int index)
        {
            for (int i = index; i < s.Length; i++)
            {
                if (s[i] != '*') return false;
            }
            return true;
        }

    }
}
