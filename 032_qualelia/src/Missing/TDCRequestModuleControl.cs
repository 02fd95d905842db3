// The TDC request module page as the TDC request interface page (TDCConnectionsControl) tells it that the
// links changed (RefreshLinks: show them again, iomum.iomb), the page the window keeps under
// "TDCRequestModuleControl"; as for the Simadyn variant (iomum), no page of the tree registers itself there yet.
global using TDCRequestModuleControl = iomum;

internal static class TDCRequestModuleControlCalls
{
    extension(iomum page)
    {
        public void RefreshLinks() => page.iomb();
    }
}
