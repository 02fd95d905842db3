/// <summary>The page that runs a diagnostics tab's requests (the Sinumerik module page for its Diagnostics tab): RestartDiagnose registers them again.</summary>
public interface DiagnoseHost
{
    void RestartDiagnose();
}
