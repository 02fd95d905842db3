namespace qualelia.Controls
{
    /// <summary>A page that a node's activation toggles (the board pages: in use or not).</summary>
    public interface IActivatableControl
    {
        void OnActivated();
    }
}
