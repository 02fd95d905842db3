namespace qualelia.Client.IoManager
{
    /// <summary>The source a diagnosis view takes its values from (IDiagnosisView.SetDiagnosisSource). No file calls a member of it.</summary>
    public class DiagnosisSource
    {
    }
}
