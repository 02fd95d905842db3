using System.Drawing;

namespace qualelia.HD.Client
{
    /// <summary>The kinds of HD tree nodes, in the order of HdTreeNodes' node images.</summary>
    public enum LogicalType
    {
        Server,
        TimeStore,
        LengthStore,
        Event,
        Empty
    }

    public partial class HdTreeNodes
    {
        /// <summary>The node image of that kind of node (the client's channel id parser shows alerts with the event image).</summary>
        public static Image GetImage(LogicalType type)
        {
            return GetImage((int)type);
        }
    }
}
