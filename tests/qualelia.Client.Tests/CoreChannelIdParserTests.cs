using cytaRio.Data;
using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;
using Xunit;

public class CoreChannelIdParserTests
{
    // The probe names a channel by its id from the I/O configuration: the signal with its name, or with the
    // comment the client's name mode picks (an empty comment keeps the name), and the module that holds it.
    [Fact]
    public void NamesASignalAsTheClientsNameModeSays()
    {
        var force = new CSignal(new SignalId(3, 0, false), "Force", "kN", DataType.Float, 1000, true, false, "Press force", "");
        var config = new CIoConfig(new[] { new CModule("Press", 3, 0, 0, new[] { force }, new CSignal[0]) }, new CGroup[0]);
        var parser = new ChannelIdParser(null, config);
        SignalNameMode mode = ClientPreferences.SignalNameDisplayMode;
        try
        {
            ClientPreferences.SignalNameDisplayMode = SignalNameMode.Default;
            Assert.Equal("[3:0] Force", parser.GetDisplayName("[3:0]"));
            ClientPreferences.SignalNameDisplayMode = SignalNameMode.Comment1;
            Assert.Equal("[3:0] Press force", parser.GetDisplayName("[3:0]"));
            ClientPreferences.SignalNameDisplayMode = SignalNameMode.Comment2;
            Assert.Equal("[3:0] Force", parser.GetDisplayName("[3:0]"));
            Assert.Equal("Press", parser.GetModuleName("[3:0]"));
            Assert.Equal("[3:7]", parser.GetDisplayName("[3:7]"));
        }
        finally
        {
            ClientPreferences.SignalNameDisplayMode = mode;
        }
    }
}
