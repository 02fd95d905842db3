namespace qualelia.View.Utility
{
    /// <summary>A page of a view's properties dialog: loads its values from and saves them to the settings.</summary>
    public interface IViewPropertyControl
    {
        void LoadProperties();
        void SaveProperties();
    }

    /// <summary>A properties page that is told when it is selected and left in the properties tree.</summary>
    public interface IViewPropertyControl2
    {
        void Selected();
        void UnSelected();
        void SaveProperties();
    }
}
