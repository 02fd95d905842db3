// The page that runs a diagnostics tab's requests is the module control iomjl (the Sinumerik module page hands
// itself to its Diagnostics tab): RestartDiagnose registers the page's requests again (ioml).
global using DiagnoseHost = iomjl;

public static class DiagnoseHostCalls
{
    extension(iomjl host)
    {
        public void RestartDiagnose() => host.ioml();
    }
}
