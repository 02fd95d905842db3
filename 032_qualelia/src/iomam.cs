/// <summary>
/// The states of a Codesys request instance tile in the instance manager (iomyo), as the tile panel
/// (lorderel.iomaa) shows them: the tile's mode (q.mode, 0 none, 1 stand-by, 2 active, 3 offline).
/// An instance the server has not configured shows no state (iome), a configured one that is not
/// connected shows offline (ioma), a connected one without a data path stand-by (iomb) and a
/// connected one with a data path active (iomc).
/// </summary>
internal static class iomam
{
    /// <summary>Configured, not connected.</summary>
    public const int ioma = 3;

    /// <summary>Connected, no data path.</summary>
    public const int iomb = 1;

    /// <summary>Connected with a data path.</summary>
    public const int iomc = 2;

    /// <summary>Not configured.</summary>
    public const int iome = 0;
}
