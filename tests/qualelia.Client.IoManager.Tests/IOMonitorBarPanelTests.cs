/*
 * Sets the value of a bar with Max 0 and AutoMax on a background thread and waits at most five
 * seconds, so a setter that never returns fails the test instead of hanging it.
 */
using System.Threading;
using qualelia.Controls;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    // The I/O monitor's bar: with AutoMax the maximum follows the value shown.
    public class IOMonitorBarPanelTests
    {
        [Fact]
        public void AValueOnABarWithAutoMaxAndMaxZeroReturns()
        {
            var bar = new IOMonitorBarPanel { Max = 0, AutoMax = true };
            var set = new Thread(() => bar.IOMonitorBarPanel_Value = 5) { IsBackground = true };
            set.Start();
            Assert.True(set.Join(5000), "setting the value never returned");
            Assert.Equal(5, bar.IOMonitorBarPanel_Value);
        }
    }
}
