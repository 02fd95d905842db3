// The I/O manager's text lookup as the DPMS overview page (IOManagement/iomalc.cs) asks it: whether the resources hold a
// text for the key (false: the text is the key), as ResourceHelper.GetString(key, out text).
internal static partial class iomf
{
    public static bool ioma(string key, out string text) => ResourceHelper.GetString(key, out text);
}
