namespace qualelia
{
    /// <summary>A bus coupler module, tagged on a tree node.</summary>
    public class ModuleCoupler
    {
    }
}
