// iomjp.cs names hdCommon.HDCommonEventArgs in a using alias and nothing else of it; the event
// arguments class itself is in no file of the tree.
namespace hdCommon
{
    public class HDCommonEventArgs : System.EventArgs
    {
    }
}
