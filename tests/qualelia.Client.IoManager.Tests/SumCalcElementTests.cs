using qualelia.Controls;
using qualelia.IoConfiguration;
using Xunit;

// A sum calculation element binds one element index of a module with elements (iocafv): a link assigned
// through it lands in that element only, and releasing it frees the link from the whole module.
public class SumCalcElementTests
{
    [Fact]
    public void ALinkGoesIntoItsElementAndIsReleasedFromTheWholeModule()
    {
        iocagx config = new iocagx();
        iocalv module = config.iocab(ModuleType.Analog);
        config.iocz(module);
        iocals link = module.Links[0];
        iocafv sum = new iocafv();
        SumCalcElement second = new SumCalcElement(sum, 2), first = new SumCalcElement(sum, 1);

        Assert.True(second.iocac(link));
        Assert.Equal(new[] { ModuleType.Analog }, second.iocaa());
        Assert.Empty(first.iocaa());
        string error = "";
        Assert.False(first.iocab(link, ref error));

        Assert.True(first.iocad(link));
        Assert.Empty(second.iocaa());
    }
}
