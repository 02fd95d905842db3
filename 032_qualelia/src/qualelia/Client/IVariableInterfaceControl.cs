namespace qualelia.Client
{
    /// <summary>A page of an interface whose settings it edits: SetInterface shows the interface (and its parent), SaveSettings writes the edits back.</summary>
    internal interface IVariableInterfaceControl
    {
        void SetInterface(object i, object parentInterface);
        void SaveSettings();
    }
}
