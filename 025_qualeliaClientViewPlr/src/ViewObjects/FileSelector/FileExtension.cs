/*
 * File type filter choices: all files, or only dat, txt or csv.
 */
namespace qualelia.Client.View.Plr.ViewObjects.FileSelector
{
    public enum FileExtension
    {
        All,
        Dat,
        Txt,
        Csv,
    }
}
