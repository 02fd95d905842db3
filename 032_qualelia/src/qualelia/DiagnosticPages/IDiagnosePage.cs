namespace qualelia.DiagnosticPages
{
    /// <summary>A page that asks the diagnose provider for its data (DiagProviderChanged) and shows the answers to its requests (DoSetDiagnoseValue: the handle of the request set, the values).</summary>
    public interface IDiagnosePage
    {
        void DiagProviderChanged(IDiagnoseProvider provider);
        void DoSetDiagnoseValue(string name, int handle, object[] values);
    }
}
