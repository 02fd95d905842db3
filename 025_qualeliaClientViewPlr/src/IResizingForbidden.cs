/*
 * Exposes a flag telling whether the implementer forbids resizing.
 */
namespace qualelia.Client.View.Plr
{
    internal interface IResizingForbidden
    {
        bool ResizingForbidden { get; }
    }
}
