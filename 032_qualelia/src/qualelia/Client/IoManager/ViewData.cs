namespace qualelia.Client.IoManager
{
    /// <summary>The data a sub view is bound to (ISubView.Bind). No file calls a member of it.</summary>
    public class ViewData
    {
    }
}
