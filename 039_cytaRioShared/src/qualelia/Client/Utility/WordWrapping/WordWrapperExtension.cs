/*
 * Wraps text at spaces, asking a caller predicate whether each candidate line fits and joining
 * lines with AppendLine. Both methods return the text unchanged when it fits whole; otherwise runs
 * of spaces collapse to one. WordWrap with overLengthWordOk uses WordWrapNoLinq, which leaves a
 * too-long word whole on its own line; without it such words are cut into pieces.
 */
using System;
using System.Text;
using System.Linq;

namespace qualelia.Client.Utility.WordWrapping
{
    public static class WordWrapperExtension
    {
        static readonly char[] WordDelim = { ' ' };

        private static string WordWrapNoLinq(this String text, Predicate<string> stringFits)
        {
            //first check if the complete text fits
            if (stringFits(text)) return text;

            string[] tokens = text.Split(WordDelim, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder newString = new StringBuilder(text.Length + tokens.Length);
            var line = String.Empty;
            foreach (string tok in tokens)
            {
                var nextLine = line;
                // A space goes only between words, never before the first.
                if (!String.IsNullOrEmpty(nextLine)) nextLine += " ";
                nextLine += tok;
                if (stringFits(nextLine))
                    line = nextLine;
                else
                {
                    newString.AppendLine(line);
                    line = tok;
                }
            }

            return newString.Append(line).ToString();
        }

        public static String WordWrap(this String text, Predicate<string> stringFits, bool overLengthWordOk)
        {
            //first check if the complete text fits
            if (stringFits(text)) return text;

            if (overLengthWordOk) return text.WordWrapNoLinq(stringFits);

            string[] tokens = text.Split(WordDelim, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder newString = new StringBuilder(text.Length + tokens.Length);
            var line = String.Empty;
            foreach (string tok in tokens)
            {
                var nextLine = line;
                if (!String.IsNullOrEmpty(nextLine)) nextLine += " ";
                nextLine += tok;
                if (stringFits(nextLine))
                    line = nextLine;
                else
                {
                    // Skips an empty line when the very first word already does not fit.
                    if (!String.IsNullOrEmpty(line))
                        newString.AppendLine(line);

                    if (stringFits(tok))
                        line = tok;
                    else
                    {
                        var tok2 = tok;
                        do
                        {
                            // Tries the longest prefix first and shrinks it; i == 1 forces at
                            // least one character out so the loop always advances. Example,
                            // fitting three characters: "ABCDEFG" yields "ABC", then "DEF",
                            // leaving "G".
                            for (int i = tok2.Length - 1; i > 0; i--)
                            {
                                var cur = tok2.Substring(0, i);
                                if (stringFits(cur) || i == 1)
                                {
                                    newString.AppendLine(cur);
                                    tok2 = tok2.Substring(i);
                                    break;
                                }
                            }
                        } while (tok2.Length > 1 && !stringFits(tok2));
                        // The last piece, which fits or is a single character, stays open so
                        // following words can join it; a one-character word that does not fit is
                        // kept as it is.
                        line = tok2;
                    }
                }
            }

            return newString.Append(line).ToString();
        }
    }
}
