/// <summary>
/// The Simadyn request module page as the Simadyn request interface page (iomut) tells it that the channel
/// list changed (iomb: show it again); the window keeps that page under "SDRequestModuleControl". The page
/// itself (jallaNex/SDRequestModuleControl.cs) is left out, so no page is found there yet.
/// </summary>
internal interface iomum
{
    void iomb();
}
