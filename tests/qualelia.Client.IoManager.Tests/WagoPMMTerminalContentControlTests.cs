/*
 * Checks that the PMM terminal page writes its min/max reset interval back to the module's
 * terminal info with the fraction intact.
 */
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client.IOManager;
using qualelia.IoConfiguration;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class WagoPMMTerminalContentControlTests
    {
        [Fact]
        public void ResetIntervalKeepsItsFraction()
        {
            var module = new WagoModule(null, new WagoModuleType("750-495", WagoModuleCategory.MeasuringTerminal));
            using (var control = new WagoPMMTerminalContentControl())
            {
                control.fnSetExtraSettings(module, null);
                // The spinner is a private field, so it is reached through reflection.
                var interval = (NumericUpDown)typeof(WagoPMMTerminalContentControl).GetField("nudMinMaxValueResetInterval", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
                foreach (decimal entered in new[] { 1.4m, 0.2m })
                {
                    interval.Value = entered;
                    // Each value goes through the page's read step on its own, and 1.4 and 0.2
                    // must arrive as the same doubles rather than rounded.
                    control.fnReadValuesFromPanel();
                    Assert.Equal((double)entered, module.ModuleType.TerminalInfo.MinMaxResetInterval);
                }
            }
        }
    }
}
