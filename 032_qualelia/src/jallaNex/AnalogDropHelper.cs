namespace jallaNex
{
    /// <summary>The drop helper of the analog requests: reads dragged word symbols.</summary>
    internal sealed class AnalogDropHelper : SDDropHelper
    {
        public static readonly AnalogDropHelper Instance = new AnalogDropHelper();
        AnalogDropHelper() : base(false) { }
    }
}
