/*
 * Strips characters from file or directory names in two passes: first a fixed list of characters
 * that Windows forbids, then whatever the running platform's Path class reports as invalid, so the
 * result is clean under both rule sets. Directory cleaning keeps '\', '/' and ':' so that folder
 * levels and a drive letter survive, while file cleaning removes them as well.
 */
using System.IO;
using System.Text;

namespace qualelia.Utility
{
    /// <summary>Removes characters that Windows does not allow in file and directory names.</summary>
    public static class CPathCleaner
    {
        /// <summary>
        /// A null or empty text comes back unchanged; otherwise the characters not found in invalid
        /// are kept in their original order.
        /// </summary>
        static string Remove(string text, char[] invalid)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
                if (System.Array.IndexOf(invalid, c) < 0)
                    sb.Append(c);
            return sb.ToString();
        }

        /// <summary>
        /// Unlike the directory list, this one holds both separators and ':', so "a:b?.txt" becomes
        /// "ab.txt".
        /// </summary>
        static readonly char[] invalidFile = "\"<>|:*?\\/".ToCharArray();
        static readonly char[] invalidDirectory = "\"<>|*?".ToCharArray();

        /// <summary>Keeps path separators and ':' (a drive), removes the rest.</summary>
        public static string RemoveInvalidDirectoryCharacters(string path)
        {
            string s = Remove(path, invalidDirectory);
            return Remove(s, Path.GetInvalidPathChars());
        }

        public static string RemoveInvalidFileCharacters(string fileName)
        {
            string s = Remove(fileName, invalidFile);
            return Remove(s, Path.GetInvalidFileNameChars());
        }

        public static string CleanDirectory(string path) { return RemoveInvalidDirectoryCharacters(path); }

        public static string CleanFile(string fileName) { return RemoveInvalidFileCharacters(fileName); }
    }
}
