// The module page a Codesys module's diagnostics page (qualelia.Driver.Controls.CodesysDiagControl) is
// shown on: the page (iomjl) registers the requests of its shown tabs again when the diagnostics page's
// tab changes, as the other module pages' diagnostics pages have it do (iomjl.ioml).
global using DiagnoseForm = iomjl;

public static class CodesysDiagJoins
{
    extension(iomjl page)
    {
        public void OnTabSelectionChanged() => page.ioml();
    }
}
