/*
 * Resolves a path pattern after replacing "{0}" with the trimmed text channel value. Each path
 * segment may hold wildcards because segments are matched one at a time with
 * Directory.EnumerateFileSystemEntries. The first match found is reported through OnFileFound;
 * with no match, the substituted name goes to OnFileNotFound. A new text channel value triggers a
 * rescan on the scanner thread.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;

namespace qualelia.View.GraphMan.Utility
{
    internal class WildcardEnabledPathScanner : Scanner
    {
        private string textChannelValue;

        public WildcardEnabledPathScanner(string pattern)
        {
            Pattern = pattern;
            textChannelValue = String.Empty;
        }

        public string Pattern { get; set; }

        protected override void Scan()
        {
            // SetTextChannelValue may store null, which would make Trim throw.
            if (textChannelValue == null)
                textChannelValue = String.Empty;

            // Example: Pattern @"C:\data\{0}\*.csv" with value " A1 " becomes @"C:\data\A1\*.csv".
            string fileName = Pattern.Replace(@"{0}", textChannelValue.Trim());
            List<string> matchingPaths = ProcessWildcards(fileName);

            // Only the first path in enumeration order is reported, even when several match.
            if (matchingPaths.Count > 0)
                OnFileFound(matchingPaths[0]);
            else
                OnFileNotFound(fileName);
        }

        public override void SetTextChannelValue(string textChannelValue)
        {
            // Setting the same value again does not trigger a rescan.
            if (textChannelValue != this.textChannelValue)
            {
                this.textChannelValue = textChannelValue;
                Rescan();
            }
        }

        private List<string> ProcessWildcards(string fileName)
        {
            // A relative path has no root, and a bare root such as @"C:\" has no segments to
            // match, so both yield no match.
            string root = Path.GetPathRoot(fileName);
            if (String.IsNullOrEmpty(root) || root.Length == fileName.Length)
                return new List<string>();
            // A drive root like @"C:\" already ends in a separator, while a UNC root like
            // @"\\server\share" does not, so the following separator is skipped as well.
            if (root.EndsWith(@"\"))
                fileName = fileName.Substring(root.Length);
            else
                fileName = fileName.Substring(root.Length + 1);

            char separator = Path.DirectorySeparatorChar;
            // Example: @"data\A1\*.csv" splits into "data", "A1" and "*.csv", matched in that
            // order.
            var fileNameParts = fileName.Split(separator).ToList();

            var matchingPaths = new List<string>();
            VisitWildcardEnabledPath(root, fileNameParts, matchingPaths);

            return matchingPaths;
        }

        private void VisitWildcardEnabledPath(string resolvedPart, List<string> remainingParts,
            IList<string> matchingPaths)
        {
            if (ShouldStop())
                return;

            // Once every segment is consumed, resolvedPart is a complete match, whether file or
            // directory.
            if (remainingParts.Count == 0)
            {
                matchingPaths.Add(resolvedPart);
                return;
            }

            // Matches that are files cannot hold further segments, so they end here.
            if (!Directory.Exists(resolvedPart))
                return;

            string currentPart = remainingParts[0];

            try
            {
                // The results are full paths built on resolvedPart, so each one can be passed
                // straight to the next level.
                IList<string> newResolvedParts = Directory.EnumerateFileSystemEntries(resolvedPart, currentPart).ToList();
                if (newResolvedParts.Count == 0)
                    return;

                // One shortened list is shared by all siblings; it is only read by the recursive
                // calls, never changed.
                remainingParts = remainingParts.GetRange(1, remainingParts.Count - 1);
                foreach (string newResolvedPart in newResolvedParts)
                {
                    VisitWildcardEnabledPath(newResolvedPart, remainingParts, matchingPaths);
                }
            }
            catch (Exception)
            {
                // inaccessible path: continue scanning, but don't consider this path
            }
        }
    }
}
