// The resources of the library: the texts below and one blank placeholder image for every picture.
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace qualelia.View.Utility.Properties
{
    public static class Resources
    {
        /// <summary>
        /// Created on the first use of ResourceManager and reused by every property below.
        /// </summary>
        static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
            => resourceMan ?? (resourceMan = new ResourceManager("qualelia.View.Utility.Properties.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// Null, the initial value, makes lookups use the current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property looks its resource up again on every access, under the name it carries, in
        /// the chosen Culture.
        /// </summary>
        public static string StaticValue => ResourceManager.GetString("StaticValue", Culture);
        public static string Unassigned => ResourceManager.GetString("Unassigned", Culture);
        public static string Printing => ResourceManager.GetString("Printing", Culture);
        public static string UserInteraction => ResourceManager.GetString("UserInteraction", Culture);
        public static string AllowChangeSignals => ResourceManager.GetString("AllowChangeSignals", Culture);
        public static string Properties => ResourceManager.GetString("Properties", Culture);
        /// <summary>
        /// The object found is cast to Bitmap, so a resource of another type under that name throws
        /// InvalidCastException.
        /// </summary>
        public static Bitmap Delete => (Bitmap)ResourceManager.GetObject("Delete", Culture);
        public static Bitmap green_arrow1 => (Bitmap)ResourceManager.GetObject("green_arrow1", Culture);
        public static Bitmap signal_trans => (Bitmap)ResourceManager.GetObject("signal_trans", Culture);
        public static Bitmap staticValueImage => (Bitmap)ResourceManager.GetObject("staticValueImage", Culture);
    }
}
