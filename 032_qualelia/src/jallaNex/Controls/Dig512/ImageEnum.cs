namespace jallaNex.Controls.Dig512
{
    /// <summary>
    /// Images of the technostring signal tree (TechnoStringTree) in the signal tree's image strip
    /// (SignalTreeImageList.List): the unassigned entry, a technostring, its sections, and an id the
    /// tree doesn't hold.
    /// </summary>
    internal enum ImageEnum
    {
        NotConnected = qualelia.IoConfiguration.SignalTreeImages.Digital,
        SubCard = qualelia.IoConfiguration.SignalTreeImages.TechnoString,
        IlDig = qualelia.IoConfiguration.SignalTreeImages.TechnoSection,
        NotConnectedNo = qualelia.IoConfiguration.SignalTreeImages.InvalidDigital,
    }
}
