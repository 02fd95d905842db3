/// <summary>
/// The Simadyn request module page as the Simadyn request interface page (iomut) tells it that the channel
/// list changed (iomb: show it again); the window keeps that page (jallaNex/SDRequestModuleControl.cs, through its
/// base IOModuleControlplc) under "SDRequestModuleControl" once a Simadyn request module's node has shown it.
/// </summary>
internal interface iomum
{
    void iomb();
}
