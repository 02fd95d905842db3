using System.Windows.Forms;

namespace IOManager
{
    /// <summary>Sets up what the property grid shows of a PQU wrapper (an input, aggregation, flicker or filter definition).</summary>
    public interface IInitPropertiesDelegate
    {
        void InitProperties(object wrapper);
    }

    // The wrappers of a PQU item's definitions: each kind's set-up, set by the page that shows them.
    public static class InputWrapper { public static IInitPropertiesDelegate InitPropertiesDelegate { get; set; } }
    public static class AggregationWrapper { public static IInitPropertiesDelegate InitPropertiesDelegate { get; set; } }
    public static class FlickerDefWrapper { public static IInitPropertiesDelegate InitPropertiesDelegate { get; set; } }
    public static class FilterDefWrapper { public static IInitPropertiesDelegate InitPropertiesDelegate { get; set; } }

    /// <summary>An input's properties: the page's property grid shows them anew.</summary>
    public class InitPQUPropertiesDelegate : IInitPropertiesDelegate
    {
        readonly PropertyGrid grid;
        readonly Control page;

        public InitPQUPropertiesDelegate(PropertyGrid grid, Control page)
        {
            this.grid = grid;
            this.page = page;
        }

        public void InitProperties(object wrapper)
        {
            grid.Refresh();
        }
    }

    /// <summary>An aggregation's properties: the page is drawn anew (its grids' labels follow the aggregation).</summary>
    public class InitPQUAggregationPropertiesDelegate : IInitPropertiesDelegate
    {
        readonly Control page;

        public InitPQUAggregationPropertiesDelegate(Control page)
        {
            this.page = page;
        }

        public void InitProperties(object wrapper)
        {
            page.Refresh();
        }
    }

    /// <summary>A flicker definition's properties need no set-up.</summary>
    public class InitPQUFlickerPropertiesDelegate : IInitPropertiesDelegate
    {
        public void InitProperties(object wrapper) { }
    }

    /// <summary>A filter definition's properties need no set-up.</summary>
    public class InitPQUFilterPropertiesDelegate : IInitPropertiesDelegate
    {
        public void InitProperties(object wrapper) { }
    }
}
