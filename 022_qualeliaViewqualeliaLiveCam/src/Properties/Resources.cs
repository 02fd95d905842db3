// The resources of the camera view plug-in: the texts below and one blank placeholder image for every picture.
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace qualelia.View.qualeliaLiveCam.Properties
{
    internal static class Resources
    {
        /// <summary>
        /// Created on first use and reused for every lookup below.
        /// </summary>
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
            => resourceMan ?? (resourceMan = new ResourceManager("qualelia.View.qualeliaLiveCam.Properties.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// Left null, the lookups use the current UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        internal static string CamView => ResourceManager.GetString("CamView", Culture);
        internal static string ShowCameraName => ResourceManager.GetString("ShowCameraName", Culture);
        internal static string KeepAspectRatio => ResourceManager.GetString("KeepAspectRatio", Culture);
        internal static string Background => ResourceManager.GetString("Background", Culture);
        /// <summary>
        /// Images come through GetObject and are cast to Bitmap, texts through GetString, each by a
        /// key equal to the property name.
        /// </summary>
        internal static Bitmap cam_small => (Bitmap)ResourceManager.GetObject("cam_small", Culture);
        internal static Bitmap cam_large => (Bitmap)ResourceManager.GetObject("cam_large", Culture);
    }
}
