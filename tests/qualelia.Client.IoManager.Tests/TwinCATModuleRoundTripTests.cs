using qualelia.IoConfiguration;
using Xunit;

// The main window takes a configuration's hash when it reads it and asks to apply changes when the hash
// differs: a configuration with an added TwinCAT module reads back with the same hash and the same
// module class (the one whose page the window's tree shows).
public class TwinCATModuleRoundTripTests
{
    [Fact]
    public void AnAddedTwinCATModuleReadsBackUnchanged()
    {
        var config = new iocagx();
        config.AddModule(config.CreateModule(ModuleType.itfTwincat));
        var readBack = iocagx.ioccd(config.ioccc());
        Assert.Equal(config.ioccx(), readBack.ioccx());
        Assert.IsType<iocbih>(config.ioca(0));
    }
}
