/// <summary>What the S7-200 PC/CP page (S7Ana200ConfigControl) reaches globally: the open I/O manager window.</summary>
internal static class GlobalData
{
    public static iomjp MainForm => iomjp.Instance;
}
