using System.Drawing;
using System.Globalization;
using System.Resources;

namespace qualelia.S7AnaProxy.Properties
{
    /// <summary>The proxy's texts, tray icons and images (Properties/Resources.resx), in the UI culture.</summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("qualelia.S7AnaProxy.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        private static string S(string name) { return ResourceManager.GetString(name, Culture); }
        private static object O(string name) { return ResourceManager.GetObject(name, Culture); }

        internal static string Error { get { return S("Error"); } }
        internal static string ErrorRegAccess { get { return S("ErrorRegAccess"); } }
        internal static string ErrorWCFStartFailed { get { return S("ErrorWCFStartFailed"); } }
        internal static string Exit { get { return S("Exit"); } }
        internal static string FormTitle { get { return S("FormTitle"); } }
        internal static string Listening { get { return S("Listening"); } }
        internal static string LogStarted { get { return S("LogStarted"); } }
        internal static string LogStopped { get { return S("LogStopped"); } }
        internal static string Running { get { return S("Running"); } }
        internal static string Start { get { return S("Start"); } }
        internal static string Status { get { return S("Status"); } }
        internal static string Stop { get { return S("Stop"); } }
        internal static string Stopped { get { return S("Stopped"); } }
        internal static string Stopping { get { return S("Stopping"); } }
        internal static string UACCaption { get { return S("UACCaption"); } }
        internal static string UACText { get { return S("UACText"); } }

        internal static Icon s7a_green { get { return (Icon)O("s7a_green"); } }
        internal static Icon s7a_orange { get { return (Icon)O("s7a_orange"); } }
        internal static Icon s7a_red { get { return (Icon)O("s7a_red"); } }

        internal static Bitmap img_book { get { return (Bitmap)O("img_book"); } }
        internal static Bitmap img_cog { get { return (Bitmap)O("img_cog"); } }
        internal static Bitmap img_error { get { return (Bitmap)O("img_error"); } }
        internal static Bitmap img_info { get { return (Bitmap)O("img_info"); } }
        internal static Bitmap img_warning { get { return (Bitmap)O("img_warning"); } }
        internal static Bitmap shield { get { return (Bitmap)O("shield"); } }
    }
}
