using System.Drawing;

namespace XPactAddressbookGenerator
{
    /// <summary>
    /// The texts and images of the X-Pact online symbol browser under the name it uses: the I/O manager's own
    /// lookup iomf (texts by key from its string resources, images by file name from its embedded resources).
    /// </summary>
    internal static class Ressources
    {
        public static string GetString(string key)
        {
            return iomf.ioma(key);
        }

        public static Bitmap GetBitmap(string fileName)
        {
            return iomf.dye(fileName);
        }
    }
}
