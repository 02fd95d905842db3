// The Simadyn link manager as the TDC request interface page (TDCConnectionsControl) names it: the Simadyn
// address books (iomur, jallaNex.SimadynFileHolder), which take the interface whose links they are for
// (Merge = ioca(iocbcj)), as the Simadyn variant of the page hands its links on (iomut.iopv).
global using SDLinkManager = jallaNex.SimadynFileHolder;

internal static class SDLinkManagerCalls
{
    extension(jallaNex.SimadynFileHolder manager)
    {
        /// <summary>Takes the interface's links (its address books are read for it again when it is another interface).</summary>
        public void Merge(iocbcj links) => manager.ioca(links);
    }
}
