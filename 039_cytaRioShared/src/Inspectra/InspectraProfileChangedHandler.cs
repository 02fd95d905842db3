/*
 * Callback signature receiving the sender, the old and new Inspectra profiles, and a sub-module
 * index.
 */
namespace cytaRio.Shared.Inspectra
{
    public delegate void InspectraProfileChangedHandler(object source, InspectraProfileBase oldProfile, InspectraProfileBase newProfile, int subModuleIndex);
}
