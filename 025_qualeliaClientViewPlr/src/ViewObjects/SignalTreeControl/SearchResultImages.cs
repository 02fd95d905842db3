namespace qualelia.Client.View.Plr.ViewObjects.SignalTreeControl
{
    /// <summary>Data provider of a search hit, shown in the provider column of the results.</summary>
    internal enum ErrorProviderMode
    {
        CytaRio = 0,
        QualeliaHd = 1
    }

    /// <summary>Images of the providers at the head of the channel tree's image list.</summary>
    internal enum ImageIndex
    {
        cytaRio = 0,
        qualeliaHD = 1
    }
}
