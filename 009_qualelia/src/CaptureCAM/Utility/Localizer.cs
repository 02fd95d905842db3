using System;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace qualelia.CaptureCAM.Utility
{
    /// <summary>Texts and pictures of the camera player (notices, the "cameraN" pictures shown in place of video).</summary>
    public static class Localizer
    {
        static readonly ResourceManager resources = new ResourceManager("qualelia.CaptureCAM.Utility.Localizer", typeof(Localizer).Assembly);

        /// <summary>The text of key, formatted with args; the key itself when there is no such text.</summary>
        public static string Format(string key, params object[] args)
        {
            string text = resources.GetString(key, CultureInfo.CurrentUICulture) ?? key;
            return args == null || args.Length == 0 ? text : string.Format(text, args);
        }

        /// <summary>The picture called name; throws when there is none.</summary>
        public static Image GetImage(string name)
        {
            Image img = resources.GetObject(name, CultureInfo.CurrentUICulture) as Image;
            if (img == null)
                throw new ArgumentException("No picture " + name, "name");
            return img;
        }
    }
}
