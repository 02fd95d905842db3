namespace qualelia
{
    /// <summary>A page whose item can be taken into or out of use from outside the page (its in-use box toggled).</summary>
    public interface IInUseControl
    {
        void ToggleInUse();
    }
}
