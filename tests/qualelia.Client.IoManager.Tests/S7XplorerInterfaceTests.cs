using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class S7XplorerInterfaceTests
{
    // An S7 Xplorer (S7Analyzer) interface's node opens its page; "allow clear" and "allow inaccessible
    // operands" set there reach the server with Apply and are read back with the configuration, the
    // options left off stay off.
    [Fact]
    public void S7XplorerInterfaceOptionsAreApplied()
    {
        iocagx config = ApplyOnPage<S7AnalyzerInterfaceControl>(PcInterfaceType.S7Analyzer, page =>
        {
            Find<CheckBox>(page, "ckClear").Checked = true;
            Find<CheckBox>(page, "ckAllowInaccessibleOperands").Checked = true;
        });
        var itf = (S7AnalyzerInterfaceConfig)config.iocd.Single(i => i.iokf == PcInterfaceType.S7Analyzer);
        Assert.True(itf.m_allowClear);
        Assert.True(itf.m_allowInAccessibleOperands);
        Assert.False(itf.m_allowInAccessible);
        Assert.False(itf.EnableOutputs);
    }
}
