using System;

/// <summary>
/// What the server needs to ask a FOB-SD link's partner for its central report: the link (its
/// physical id) and the names of the link's board type, own station and partner as the page holds them.
/// </summary>
[Serializable]
public class CSDCentralReportInfo
{
    public int LinkId;
    public string BgtName;
    public string OwnName;
    public string PartnerName;

    public CSDCentralReportInfo(CSDLink link)
    {
        LinkId = (int)link.ioca;
        BgtName = link.BgtName;
        OwnName = link.OwnName;
        PartnerName = link.PartnerName;
    }
}
