/// <summary>The icon kinds of a LabelWithHeader (InfoIconType) under the short names the reflective memory page uses: iome is the warning icon.</summary>
internal static class iomaj
{
    public const InfoIconType iome = InfoIconType.Warning;
}
