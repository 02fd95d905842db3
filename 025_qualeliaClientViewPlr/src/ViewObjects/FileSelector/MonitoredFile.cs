/*
 * Wraps a file either by path string or by FileInfo and exposes its full and short names.
 * FileName, which ToString returns, is chosen explicitly through UseFullName or UseShortName.
 * Equality and hashing use only FullName, so two instances for the same path match even if they
 * display different names.
 */
using System.IO;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.FileSelector
{
    internal class MonitoredFile
    {
        private FileInfo fileInfo;

        public MonitoredFile(string fullName)
        {
            // A path-only instance has no FileInfo, and all three names start as the given string.
            this.fileInfo = (FileInfo) null;
            this.FileName = fullName;
            this.FullName = fullName;
            this.ShortName = fullName;
        }

        public MonitoredFile(FileInfo fileInfo) => this.FileInfo = fileInfo;

        public FileInfo FileInfo
        {
            get => this.fileInfo;
            // The value must be non-null because its names are read immediately; FileName is not
            // touched here, so it stays unset until UseFullName or UseShortName is called.
            set
            {
                this.fileInfo = value;
                this.FullName = this.FileInfo.FullName;
                this.ShortName = this.FileInfo.Name;
            }
        }

        public string FileName { get; set; }

        public string FullName { get; set; }

        public string ShortName { get; set; }

        public void UseFullName() => this.FileName = this.FullName;

        public void UseShortName() => this.FileName = this.ShortName;

        public override string ToString() => this.FileName;

        public override bool Equals(object obj)
        {
            MonitoredFile monitoredFile = obj as MonitoredFile;
            // String == is ordinal and case-sensitive: "C:\a.txt" and "c:\a.txt" are unequal.
            return monitoredFile != null && this.FullName == monitoredFile.FullName;
        }

        /// <summary>
        /// Hashes the same field Equals compares, keeping the two consistent in hashed collections.
        /// </summary>
        public override int GetHashCode() => this.FullName.GetHashCode();
    }
}
