using System.Drawing;

namespace JallaNex.Driver
{
    /// <summary>The driver pages' texts (by key, an unknown key comes back as it is) and images (by file name), from the I/O manager's resources.</summary>
    public static class S
    {
        public static string _(string key) => iomf.ioma(key);

        public static Bitmap GetBitmapResource(string fileName) => iomf.iomb(fileName);
    }
}
