/*
 * Settings page for a PCI board module that flags its first link while diagnose requests are
 * collected, and rescans devices when the board number or address string changes.
 */
using System.Collections.Generic;

class PciBoardModuleControl : BoardModuleControl
{
    public PciBoardModuleControl()
    {
    }

    protected override void AddDiagnoseRequests(qualelia.IDiagnoseProvider diagControl, List<qualelia.DiagnoseRequest> reqs, ref int id)
    {
        // The flag is set only while the base collects requests; a first link of another type is
        // left alone.
        var pgb = m_module.Links[0] as Button_PGB;
        if (pgb != null)
            pgb.DiagIsRequesting = true;

        base.AddDiagnoseRequests(diagControl, reqs, ref id);

        if (pgb != null)
            pgb.DiagIsRequesting = false;
    }

    protected override void OnBoardPropertyChanged(object sender, BoardPropertyChangedEventArgs e)
    {
        if (e.PropertyName == "BoardNr"
            || e.PropertyName ==  "BarAsString")
        {
            // These two properties refresh devices instead of using the base handling.
            m_RefreshDevices(true);
        }
        else
        {
            base.OnBoardPropertyChanged(sender, e);
        }
    }
}
