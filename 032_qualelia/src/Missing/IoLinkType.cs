namespace qualelia.BaseClientInterface
{
    /// <summary>Kind of a link of a network module: a plain link or a fibre optic (FOB) link whose mode the device reports.</summary>
    public enum IoLinkType
    {
        Standard = 0,
        Flex = 1,
    }
}
