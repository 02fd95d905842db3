// The resources of the web browser plug-in: the texts below and one blank placeholder image for every picture.
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace qualelia.Views.WebBrowser.Properties
{
    /// <summary>
    /// Each property reads its resource by name on every access, through the shared ResourceManager
    /// and the current Culture; only the manager itself is kept.
    /// </summary>
    internal static class Resources
    {
        static ResourceManager resourceMan;

        /// <summary>
        /// The manager is created on first use and reused after that; its base name must match the
        /// name of the resources embedded in this assembly, or every lookup fails.
        /// </summary>
        internal static ResourceManager ResourceManager
            => resourceMan ?? (resourceMan = new ResourceManager("qualelia.Views.WebBrowser.Properties.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// While this is null, the ResourceManager looks up the current thread's UI culture;
        /// setting it makes every property below use that culture instead.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// ResourceManager.GetString returns null for a name that is not among the resources, so
        /// the text properties can be null.
        /// </summary>
        static string S(string name) => ResourceManager.GetString(name, Culture);
        /// <summary>
        /// GetObject's result is cast to Bitmap, so a resource of another type under one of these
        /// names throws InvalidCastException, while a missing one gives null.
        /// </summary>
        static Bitmap B(string name) => (Bitmap)ResourceManager.GetObject(name, Culture);

        /// <summary>
        /// Each property name is also the resource key it looks up, so renaming a resource means
        /// changing the string here as well.
        /// </summary>
        internal static string WebBrowser => S("WebBrowser");
        internal static string Backward => S("Backward");
        internal static string Forward => S("Forward");
        internal static string Refresh => S("Refresh");
        internal static string AllFilesFilter => S("AllFilesFilter");
        internal static string NoAddressAvailable => S("NoAddressAvailable");
        internal static string Properties => S("Properties");
        internal static string ErrorText => S("ErrorText");
        internal static string CloseButton => S("CloseButton");
        internal static string DownloadCompleted => S("DownloadCompleted");
        internal static string DownloadEstimatedTime => S("DownloadEstimatedTime");
        internal static string DownloadEstimatedTimeFinished => S("DownloadEstimatedTimeFinished");
        internal static string DownloadEstimatedTimeNoMax => S("DownloadEstimatedTimeNoMax");
        internal static string Remove => S("Remove");
        internal static string Unassigned => S("Unassigned");
        internal static string ImmediatelyWhenANewFileIsDetected => S("ImmediatelyWhenANewFileIsDetected");
        internal static string ImmediatelyWhenNewPlaceholderValue => S("ImmediatelyWhenNewPlaceholderValue");
        /// <summary>
        /// The picture properties use the same lookup as the texts, through B instead of S.
        /// </summary>
        internal static Bitmap internetconnection16 => B("internetconnection16");
        internal static Bitmap internetconnection24 => B("internetconnection24");
        internal static Bitmap arrowLeft => B("arrowLeft");
        internal static Bitmap arrowRight => B("arrowRight");
        internal static Bitmap arrowRefresh => B("arrowRefresh");
        internal static Bitmap remove_small => B("remove_small");
    }
}
