namespace qualelia.Client
{
    /// <summary>A page told when its tree node is selected (with the item and the explorer showing it).</summary>
    public interface ISelectableItem
    {
        void OnNodeSelected();
        void OnNodeSelected(object item, object explorer);
    }
}
