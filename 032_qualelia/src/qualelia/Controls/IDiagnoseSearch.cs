namespace qualelia.Controls
{
    /// <summary>A page that asks the diagnose provider for what it shows (PNTapControl: the devices its TAP sees).</summary>
    internal interface IDiagnoseSearch
    {
        void Search(IDiagnoseProvider doc);
    }
}
