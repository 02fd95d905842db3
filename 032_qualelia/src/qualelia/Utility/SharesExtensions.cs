/*
 * Lets a path string call Shares.PathToUnc directly, as path.PathToUnc(forceUnc), passing both
 * arguments unchanged.
 */
namespace qualelia.Utility
{
    /// <summary>Shares.PathToUnc called on the path.</summary>
    public static class SharesExtensions
    {
        public static string PathToUnc(this string path, bool forceUnc)
        {
            return Shares.PathToUnc(path, forceUnc);
        }
    }
}
