using cytaRio;
using Xunit;

public class HdFloatChannelTests
{
    // Between two points a float HD channel holds the value of the latest point at or before the index.
    [Fact]
    public void ValueBetweenPointsIsTheLatestEarlierPoint()
    {
        var channel = new qualeliaCH_Float(new DotList<BufferLocator>(16), "hd1");
        channel.AddDot(1000, 1f);
        channel.AddDot(2000, 2f);
        channel.AddDot(3000, 3f);
        Assert.Equal(2f, channel.GetFloat(2500));
    }
}
