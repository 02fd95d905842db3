using cytaRio.Shared;

/// <summary>
/// What a profile manager frees after its profiles were changed: the calculation buffers (init arrays) of its profiles
/// and the images drawn of its Inspectra profiles. The I/O manager calculates no spectra and draws no profile images
/// (the server does), so its managers hold neither and there is nothing to free.
/// </summary>
public static class InspectraProfileCaches
{
    public static void DeleteAllInitArrays(this ProfileManagerBase manager)
    {
    }

    public static void CleanupImageManagerForInspectraProfiles(this iocjx manager)
    {
    }
}
