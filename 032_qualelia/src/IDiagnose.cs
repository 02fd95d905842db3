using qualelia;

/// <summary>A page that shows diagnose values: RequestDiagnose registers its requests with the provider, DiagnoseResults gets the answers.</summary>
public interface IDiagnose
{
    void RequestDiagnose(IDiagnoseProvider provider);

    void DiagnoseResults(string processor, int id, object[] results);
}
