namespace qualelia
{
    /// <summary>A diagnose page told which item (and its owner) is selected.</summary>
    public interface IDiagnosePlugin2
    {
        void ViewSelected(object item, object owner);
    }
}
