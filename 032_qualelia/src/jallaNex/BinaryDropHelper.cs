namespace jallaNex
{
    /// <summary>The drop helper of the binary requests: reads dragged bit symbols.</summary>
    internal sealed class BinaryDropHelper : SDDropHelper
    {
        public static readonly BinaryDropHelper Instance = new BinaryDropHelper();
        BinaryDropHelper() : base(true) { }
    }
}
