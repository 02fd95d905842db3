using System;
using qualelia.Client.Providers.cytaRioProvider;
using Xunit;

public class PdaChannelDataBlockTests
{
    // A received block of the cytaRio provider's double channel: 9-byte runs (count, value), copied into the
    // ring by AddRle1 through 024's Kernel32.CopyMemory (kernel32 RtlMoveMemory, stubs/kernel32 under Mono).
    [Fact]
    public void AddedDoubleBlockReachesTheChannelsValues()
    {
        var data = new PdaDoubleChannelData("[1:0]", 100, 10);
        byte[] block = new byte[18];
        block[0] = 3;
        BitConverter.GetBytes(1.5).CopyTo(block, 1);
        block[9] = 2;
        BitConverter.GetBytes(-2.25).CopyTo(block, 10);

        data.AddData(block, new qualelia.TimeRange(1000, 1050));

        Assert.Equal(1.5, data.GetDouble(1000));
        Assert.Equal(1.5, data.GetDouble(1020));
        Assert.Equal(-2.25, data.GetDouble(1030));
        Assert.Equal(-2.25, data.GetDouble(1050));
    }
}
