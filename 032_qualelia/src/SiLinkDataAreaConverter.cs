using qualelia.IoConfiguration;

/// <summary>
/// The data area of a Si-Link signal from the text its grid column shows (DataAreaAsString): the
/// area's name; a signal without one carries the link's normal received data (SiRxData).
/// </summary>
internal static class SiLinkDataAreaConverter
{
    public static SiLinkDataArea Parse(string text)
    {
        if (string.IsNullOrEmpty(text))
            return SiLinkDataArea.SiRxData;
        SiLinkDataArea area;
        return System.Enum.TryParse(text.Trim(), true, out area) ? area : SiLinkDataArea.Error;
    }
}
