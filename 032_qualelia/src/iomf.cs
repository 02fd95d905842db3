using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;

/// <summary>
/// Text and image lookup of the I/O manager: texts by key from the assembly's string resources
/// (an unknown key comes back as it is), images and icons by file name from its embedded resources.
/// </summary>
internal static partial class iomf
{
    static readonly Assembly own = typeof(iomf).Assembly;
    static ResourceManager texts => qualelia.Client.IOManagerResources.ResourceManager;

    public static string ioma(string key)
    {
        if (string.IsNullOrEmpty(key)) return key;
        string text = null;
        try { text = texts.GetString(key, CultureInfo.CurrentUICulture); }
        catch (MissingManifestResourceException) { }
        catch (InvalidOperationException) { } // the key names an image, not a text
        return text ?? key;
    }

    public static string ioma(string key, params object[] args)
    {
        string format = ioma(key);
        try { return string.Format(format, args); }
        catch (FormatException) { return format; }
    }

    /// <summary>Image embedded under a name ending in <paramref name="fileName"/>, or null.</summary>
    public static Bitmap iomb(string fileName)
    {
        MemoryStream data = Find(fileName);
        return data == null ? null : new Bitmap(data);
    }

    public static Bitmap dye(string fileName)
    {
        return iomb(fileName);
    }

    /// <summary>Icon embedded under a name ending in <paramref name="fileName"/>, or null.</summary>
    public static Icon dyf(string fileName)
    {
        MemoryStream data = Find(fileName);
        return data == null ? null : new Icon(data);
    }

    static MemoryStream Find(string fileName)
    {
        foreach (string name in own.GetManifestResourceNames())
        {
            if (!name.EndsWith("." + fileName, StringComparison.OrdinalIgnoreCase) && name != fileName) continue;
            var m = new MemoryStream();
            using (Stream s = own.GetManifestResourceStream(name))
                s.CopyTo(m);
            m.Position = 0;
            return m;
        }
        return null;
    }
}
