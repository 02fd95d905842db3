namespace qualelia
{
    /// <summary>
    /// Files on the server, reached through the server manager. Paths may start with
    /// "%serverpath%", the server's program data folder.
    /// </summary>
    public interface IPdaServerFiles
    {
        /// <summary>The files under path that match the pattern (e.g. "*.xml").</summary>
        ServerFileInfo[] GetFilesInfo(string path, string pattern);

        /// <summary>The entries of folder path; bFilesOnly leaves the subfolders out.</summary>
        FileSystemEntry[] Browse(string path, bool bFilesOnly);

        FileSystemEntry[] Browse(string path, bool bFilesOnly, string pattern);

        /// <summary>
        /// Checks that the server reaches path below root (as userName when one is given) and, with
        /// requestWrite, may write there; false with the reason in errorMessage otherwise.
        /// </summary>
        bool TestPath(string root, string path, string userName, bool requestWrite, out string errorMessage);
    }
}
