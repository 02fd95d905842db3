/*
 * Lists files matching a path pattern in which "{0}" is replaced by text supplied through
 * UpdateDynamicText. Every path segment may contain wildcards. Scan splits the resolved pattern
 * into a root (a drive part or a UNC server\share) plus segments, then walks down one level per
 * segment with Directory.EnumerateFileSystemEntries. Only files that exist at the last level are
 * kept, with their last write time, sorted newest first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace qualelia.Client.View.Plr.FileEnum
{
    /// <summary>
    /// Searches for the pattern found in a source.
    /// Replaces '{0}'s in the pattern.
    /// </summary>
    internal class FileEnumDynamicPattern : FileEnum
    {
        public FileEnumDynamicPattern(FileEnumDynamicPatternSettings settings)
            : base(settings)
        {
            // Runs after the base constructor has started the thread, so a first scan may already
            // have used null, which Scan treats as an empty string.
            dynamicText = null;
        }

        public void UpdateDynamicText(string newValue)
        {
            // The text is trimmed. Setting the same value again does not trigger a rescan.
            newValue = newValue?.Trim();
            if(newValue != dynamicText)
            {
                dynamicText = newValue;
                Rescan();
            }
        }

        protected override List<FileNameTimePair> Scan()
        {
            var resolvedPattern = settings.Pattern.Replace("{0}", dynamicText ?? string.Empty);
            // Forward slashes are converted so that the split on Path.DirectorySeparatorChar
            // (backslash on Windows) also handles them.
            resolvedPattern = resolvedPattern.Replace('/', '\\');

            var directorySeparator = Path.DirectorySeparatorChar;
            List<string> patternParts;
            if (resolvedPattern.StartsWith("\\\\"))
            {
                // For example, "\\srv\share\logs\*.txt" splits into srv, share, logs and *.txt.
                // The first two become the root "\\srv\share\", and logs and *.txt remain as
                // segments.
                patternParts = resolvedPattern.Substring(2).Split(directorySeparator).ToList();
                if (patternParts.Count < 2)
                    return new List<FileNameTimePair>();
                // Take server\share as one part
                patternParts[0] = "\\\\" + patternParts[0] + "\\" + patternParts[1] + "\\";
                patternParts.RemoveAt(1);
            }
            else
            {
                // For example, "C:\data\*.log" becomes the root "C:\" with the remaining segments
                // data and *.log.
                patternParts = resolvedPattern.Split(directorySeparator).ToList();
                // Take the device letter followed by backslash as one part
                patternParts[0] += "\\";
            }
            var result = new List<FileNameTimePair>();
            VisitWildcardEnabledPath(patternParts[0], patternParts.GetRange(1, patternParts.Count-1), result);
            result.Sort();
            return result;
        }

        private void VisitWildcardEnabledPath(string resolvedPart, List<string> remainingParts, IList<FileNameTimePair> matchingPaths)
        {
            // Checked at each level so that Stop can cut a deep walk short.
            if(ShouldStop())
                return;
            if(remainingParts.Count == 0)
            {
                // Found all paths
                if(File.Exists(resolvedPart))
                    matchingPaths.Add(new FileNameTimePair(resolvedPart, File.GetLastWriteTimeUtc(resolvedPart)));
                return;
            }
            // Recursion
            if(!Directory.Exists(resolvedPart))
                return;
            var newPart = remainingParts[0];
            try
            {
                var newRemainingParts = remainingParts.GetRange(1, remainingParts.Count - 1);
                // The segment is used as the search pattern, so wildcards apply level by level. An
                // access error or other failure silently skips this branch.
                var childPaths = Directory.EnumerateFileSystemEntries(resolvedPart, newPart);

                foreach(var childPath in childPaths)
                {
                    VisitWildcardEnabledPath(childPath, newRemainingParts, matchingPaths);
                }
            }
            catch(Exception) 
            {
            }
        }

        private string dynamicText;
    }

    /// <summary>
    /// Identified by the pattern and its source. The path is empty, and both subdirectory search
    /// and the file access check are off.
    /// </summary>
    internal class FileEnumDynamicPatternSettings : FileEnumSettings
    {
        public FileEnumDynamicPatternSettings(string pattern, string patternSource)
            : base(string.Empty, pattern, false, false)
        {
            PatternSource = patternSource;
        }

        public readonly string PatternSource;

        public override bool Equals(object obj)
        {
            // base.Equals requires the exact same type, so other cannot be null below.
            if(!base.Equals(obj))
                return false;

            var other = obj as FileEnumDynamicPatternSettings;
            return PatternSource == other.PatternSource;
        }

        public override int GetHashCode()
        {
            // Combines the base hash with the source, so settings that differ only in source
            // usually get different hashes.
            return base.GetHashCode() * -1521134295 + EqualityComparer<string>.Default.GetHashCode(PatternSource);
        }

        public override string ToString()
        {
            return "Monitor " + Pattern + " with source " + PatternSource;
        }
    }

}
