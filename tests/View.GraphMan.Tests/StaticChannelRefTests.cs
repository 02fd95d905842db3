/*
 * Checks that giving a static channel reference new signal data keeps its "{static}" prefixed id.
 * The reference is disposed in a finally block, so a failed assertion still releases it.
 */
using qualelia.View.GraphMan;
using Xunit;

namespace View.GraphMan.Tests
{
    public class StaticChannelRefTests
    {
        /// <summary>Data whose id has no "{static}" prefix leaves the reference's id static.</summary>
        [Fact]
        public void SetDataKeepsTheStaticPrefix()
        {
            var host = new TestHost();
            var channel = (StaticChannelRef)ChannelRef.CreateChannelRef("{static}Sine", host, new TraverseHost.Signal("Sine", 10000, i => 1.0), -1);
            try
            {
                channel.SetData(new TraverseHost.Signal("Sine", 10000, i => 2.0));

                Assert.Equal("{static}Sine", channel.Id);
            }
            finally
            {
                channel.Dispose();
            }
        }
    }
}
