/*
 * Contract for a file enumeration: its settings, an event that passes itself when the file list
 * updates, and lookup of the n-th file. Also declares two sort modes.
 */
using qualelia.Client.View.Plr.ViewObjects.FileScanner;
using System.Xml.Serialization;

namespace qualelia.Client.View.Plr.FileEnum
{
    internal interface IFileEnum
    {
        FileEnumSettings Settings { get; }
        event System.Action<IFileEnum> FileListUpdated;
        string GetFile(int n);
    }

    internal enum FileEnumSortMode
    {
        WriteTime = 0,
        CreationTime,
    }
}
