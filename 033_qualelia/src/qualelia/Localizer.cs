/*
 * Static entry points that pass string lookup and formatting to one shared GenericLocalizer, built
 * over this assembly and the qualelia.Client.ClientResources base name. They also turn embedded
 * resource streams into images. GetString and GetText make the same lookup. Each Format overload
 * passes its key and arguments through unchanged.
 */
using System.Text;

namespace qualelia
{
    class Localizer
    {
        public static string GetString(string key)
        {
            return localizer.GetString(key);
        }

        public static string GetText(string key)
        {
            return localizer.GetString(key);
        }

        public static bool TryGetString(string key, out string value)
        {
            return localizer.TryGetString(key, out value);
        }

        public static string Format(string key, object arg0)
        {
            return localizer.Format(key, arg0);
        }

        public static string Format(string key, object arg0, object arg1)
        {
            return localizer.Format(key, arg0, arg1);
        }

        public static string Format(string key, object arg0, object arg1, object arg2)
        {
            return localizer.Format(key, arg0, arg1, arg2);
        }

        public static string Format(string key, params object[] args)
        {
            return localizer.Format(key, args);
        }

        public static System.Drawing.Bitmap GetBitmap(string name)
        {
            // Resource names are given without the prefix, so "x.png" resolves to
            // "qualelia.Client.Res.x.png".
            System.IO.Stream stream = localizer.GetResourceStream("qualelia.Client.Res." + name);
            // A GDI+ Bitmap keeps reading from its source stream, so the stream is left open here.
            // The caller owns the returned bitmap.
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(stream);
            return bitmap;
        }

        public static System.Drawing.Icon GetIcon(string name)
        {
            // Same prefix rule as GetBitmap: "app.ico" resolves to "qualelia.Client.Res.app.ico".
            System.IO.Stream stream = localizer.GetResourceStream("qualelia.Client.Res." + name);
            System.Drawing.Icon icon = new System.Drawing.Icon(stream);
            return icon;
        }

        /// <summary>
        /// Static field, created when the type is initialized. Every static method above goes
        /// through this single instance.
        /// </summary>
        static qualelia.Utility.GenericLocalizer localizer = new qualelia.Utility.GenericLocalizer(typeof(Localizer).Assembly, "qualelia.Client.ClientResources");

    }
}
