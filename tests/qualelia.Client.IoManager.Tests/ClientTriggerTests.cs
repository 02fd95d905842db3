using qualelia;
using qualelia.Client;
using Xunit;

public class ClientTriggerTests
{
    // The rate-of-change trigger editor shows the line's window and dead time in milliseconds and
    // writes them back in seconds, marking the line as a rate-of-change line (type 3).
    [Fact]
    public void RateOfChangeEditorKeepsSecondsInTheLine()
    {
        using (var editor = new TriggerChangeRateControl(new TriggerPanel()))
        {
            var line = new TriggerLines { m_triggerType = 3, m_szTriggerVariable = SignalId.Unassigned.ToString() };
            line.m_lpvTriggerData = new double[] { 5, 0.02, 0.05 };
            editor.SetTriggerLine(line);
            line.m_lpvTriggerData = new double[3];
            line.m_triggerType = 0;
            editor.UpdateRTELine();
            Assert.Equal(3, line.m_triggerType);
            Assert.Equal(new double[] { 5, 0.02, 0.05 }, line.m_lpvTriggerData);
        }
    }
}
