/*
 * Two static facades, one per namespace, hand lookups straight on to ibalm: FindString passes key
 * and format arguments to ibalm.ibaa, GetBitmap passes the name to ibalm.bej.
 */
using System.Drawing;

namespace qualelia
{
    /// <summary>Texts and images of the client by name (see ibalm).</summary>
    internal static class MultiLanguage
    {
        public static string FindString(string key, params object[] args)
        {
            return ibalm.ibaa(key, args);
        }

        public static Bitmap GetBitmap(string name)
        {
            return ibalm.bej(name);
        }
    }
}

namespace qualelia.Client.MultiLanguage
{
    /// <summary>
    /// Gives code in qualelia.Client.MultiLanguage the same FindString as the outer MultiLanguage
    /// class.
    /// </summary>
    internal static class Language
    {
        public static string FindString(string key, params object[] args)
        {
            return ibalm.ibaa(key, args);
        }
    }
}
