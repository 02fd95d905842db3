using qualelia.Utility;
using System.Drawing;
using System.Reflection;


namespace qualelia.Client
{
	/// <summary>
	/// Provides easy access to resources
	/// </summary>
    partial class ClientResources
    {
        /// <summary>
        /// Strings come from the "qualelia.Client.ClientResources" resource of this class's
        /// assembly.
        /// </summary>
        static GenericLocalizer textProvider = new GenericLocalizer(typeof(ClientResources).Assembly, "qualelia.Client.ClientResources");

        /// <summary>
        /// Lookups and formatting are passed straight to the shared localizer.
        /// </summary>
        static public string GetString(string name) => textProvider.GetString(name);
        static public bool TryGetString(string name, out string result) => textProvider.TryGetString(name, out result);
        static public string Format(string name, object obj) => textProvider.Format(name, obj);
        static public string Format(string name, object obj1, object obj2) => textProvider.Format(name, obj1, obj2);
        static public string Format(string name, object obj1, object obj2, object obj3) => textProvider.Format(name, obj1, obj2, obj3);
        static public string Format(string name, params object[] objs) => textProvider.Format(name, objs);

        /*
		 * HERE COMES THE RESOURCE READING 
		 */

        static public Bitmap LoadClientImageResource(string name) => new Bitmap(textProvider.GetResourceStream("qualelia.Client.Res."+name));
        /// <summary>
        /// Image and icon names get the "qualelia.Client.Res." prefix, so "pdalogo.png" reads the
        /// stream "qualelia.Client.Res.pdalogo.png".
        /// </summary>
        static public Icon LoadClientIconResource(string name) => new Icon(textProvider.GetResourceStream("qualelia.Client.Res."+name));
    }
}
