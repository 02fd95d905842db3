using qualelia;

/// <summary>
/// The log of a connection page: the status box (iomaq), one coloured line per report; web links in
/// the lines are shown as links (LinkClicked).
/// </summary>
public class LogView : iomaq
{
    public LogView()
    {
        this.DetectUrls = true;
    }

    public new void Report(qualeliaMessageType type, string text, bool resolveLinks)
    {
        this.ioma(type, text, false);
    }
}
