// The TDC request module page as the TDC request interface page (TDCConnectionsControl) tells it that the
// links changed (RefreshLinks: show them again, iomum.iomb), the page the window keeps under
// "TDCRequestModuleControl"; no page of the tree registers itself there yet (the TDC variant of the Simadyn request module page, SDRequestModuleControl(true), has no module kind).
global using TDCRequestModuleControl = iomum;

internal static class TDCRequestModuleControlCalls
{
    extension(iomum page)
    {
        public void RefreshLinks() => page.iomb();
    }
}
