/*
 * Sort keys for scanned files; write time has value 0, which is the default.
 */
namespace qualelia.Client.View.Plr.ViewObjects.FileScanner
{
    public enum FileScannerSortMode
    {
        WriteTime = 0,
        CreationTime,
    }
}
