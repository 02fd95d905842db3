using qualelia.Client.Data;
using qualelia.Data;
using Xunit;

public class ChannelRingBufferTests
{
    // A view reading an analog channel to its end asks for the time after the last sample: the iterator stays at the end
    // (before, it went back to the first sample, so a loop until the end started over).
    [Fact]
    public void AnalogIteratorAskedPastTheEndStaysAtTheEnd()
    {
        var buffer = new ibafq("[1:0]", 16, 0) { TimebaseL = 10 };
        buffer.ibaq(new byte[] { 5, 0, 0, 0x80, 0x3F }, new qualelia.TimeRange(0, 50)); // five samples of 1.0
        var range = new TimeRange(0, 50);
        IChannelDataIterator it = buffer.Read(ref range);
        it.Next();
        it.NextX(60);
        Assert.Equal(50, it.CurrentX);
    }

    // A digital channel's next block starts half a sample after the last one ended: it is stored after it
    // (before, the gap of no whole sample threw and the block was lost).
    [Fact]
    public void DigitalBlockStartingWithinOneSampleIsStored()
    {
        var buffer = new ibafs("[1:1]", 64, 0) { TimebaseL = 10 };
        byte[] ones = { 0x05, 0xC0 }; // five valid samples of 1
        buffer.ibaq(ones, new qualelia.TimeRange(0, 50));
        buffer.ibaq(ones, new qualelia.TimeRange(55, 105));
        Assert.Equal(105, buffer.AvailableTimeRange.End);
        Assert.Equal(1f, buffer.GetFloat(100));
    }
}
