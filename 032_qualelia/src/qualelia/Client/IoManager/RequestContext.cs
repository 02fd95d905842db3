namespace qualelia.Client.IoManager
{
    /// <summary>What a request view fills its request list for (IRequestView.FillRequestList). No file calls a member of it.</summary>
    public class RequestContext
    {
    }
}
