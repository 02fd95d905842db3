/*
 * Describes what a file enumerator watches. Its fields are readonly, and Equals and GetHashCode
 * cover all five of them so that FileEnumManager can use an instance as a dictionary key.
 */
using System.Collections.Generic;

namespace qualelia.Client.View.Plr.FileEnum
{
    internal class FileEnumSettings
    {
        /// <summary>
        /// By default this searches subdirectories, skips the access check and sorts by write time.
        /// </summary>
        public FileEnumSettings(string path, string pattern, bool includeSubDirs = true, bool checkFileAccess = false, FileEnumSortMode sortMode = FileEnumSortMode.WriteTime)
        {
            Path = path;
            Pattern = pattern;
            IncludeSubDirs = includeSubDirs;
            CheckFileAccess = checkFileAccess;
            SortMode = sortMode;
        }

        public readonly string Path;
        public readonly string Pattern;
        public readonly bool IncludeSubDirs;
        public readonly bool CheckFileAccess;
        public readonly FileEnumSortMode SortMode;

        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;
            if(ReferenceEquals(this, obj))
                return true;
            // The exact type check keeps the comparison symmetric and stops a base instance from
            // equalling a derived one with the same fields.
            if(GetType() != obj.GetType())
                return false;
            var other = obj as FileEnumSettings;
            return Path == other.Path
                && Pattern == other.Pattern
                && IncludeSubDirs == other.IncludeSubDirs
                && CheckFileAccess == other.CheckFileAccess
                && SortMode == other.SortMode;
        }

        public override int GetHashCode()
        {
            // Multiply-and-add over every field compared in Equals, so equal settings always get
            // equal hashes.
            var hashCode = 1639743727;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Path);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Pattern);
            hashCode = hashCode * -1521134295 + IncludeSubDirs.GetHashCode();
            hashCode = hashCode * -1521134295 + CheckFileAccess.GetHashCode();
            hashCode = hashCode * -1521134295 + SortMode.GetHashCode();
            return hashCode;
        }

        public override string ToString()
        {
            // This text also names the scanner thread in FileEnum.Start.
            return "Monitor " + Pattern + " on " + Path;
        }
    }
}
