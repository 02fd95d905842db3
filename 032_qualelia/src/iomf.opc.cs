using System.Drawing;

// The text and image lookup under the names the OPC module page uses (IoManagerLocalization).
internal static partial class iomf
{
    public static string GetString(string key) => ioma(key);

    public static string GetString(string key, params object[] args) => ioma(key, args);

    public static Bitmap GetBitmap(string fileName) => iomb(fileName);
}
