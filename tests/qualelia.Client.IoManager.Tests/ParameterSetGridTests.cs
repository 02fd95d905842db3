using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.Controls;
using Xunit;

public class ParameterSetGridTests
{
    // The parameter set grid shows a profile's sets and selector type; applying writes the chosen
    // selector type and the grid's sets back to the profile.
    [Fact]
    public void GridWritesTheSelectorTypeAndSetsBack()
    {
        var first = new ParameterSet(0, 0) { Name = "first" };
        var second = new ParameterSet(0, 0) { Name = "second" };
        var profile = new ParameterSetProfile { SelectorIsText = true };
        profile.Sets.Add(first);
        profile.Sets.Add(second);
        using (var grid = new ParameterSetGrid())
        {
            grid.SetProfile(profile);
            var selector = (ComboBox)typeof(ParameterSetGrid).GetField("cbSelectorType", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid);
            Assert.Equal(1, selector.SelectedIndex);

            selector.SelectedIndex = 0;
            grid.ApplyChanges();

            Assert.False(profile.SelectorIsText);
            Assert.Equal(new List<ParameterSet> { first, second }, profile.Sets);
        }
    }
}
