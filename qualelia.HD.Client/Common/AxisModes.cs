namespace qualelia.View.GraphMan.Common
{
    // Kept in the GraphMan namespace: the graph view and the HD axis configuration (GraphConfig.AxisY) share them.

    public enum ScientificMode
    {
        Auto,
        Never,
        Always,
        SI
    }

    public enum ScaleModeEnum
    {
        Auto,
        Manual,
        DynamicAuto,
        DynamicAutoIncrOnly,
        VisualRange
    }
}
