using qualelia.Utility;
using System.Drawing;
using System.Reflection;


namespace qualelia.Client
{
	/// <summary>
	/// Provides access to status window resources
	/// </summary>
    partial class StatusResources
    {
        /// <summary>
        /// Strings come from "qualelia.Client.StatusResources". Images and icons use the same
        /// "qualelia.Client.Res." prefix as ClientResources.
        /// </summary>
        static GenericLocalizer textProvider = new GenericLocalizer(typeof(StatusResources).Assembly, "qualelia.Client.StatusResources");

        static public string GetString(string name) => textProvider.GetString(name);
        static public string Format(string name, object obj) => textProvider.Format(name, obj);
        static public string Format(string name, object obj1, object obj2) => textProvider.Format(name, obj1, obj2);
        static public string Format(string name, object obj1, object obj2, object obj3) => textProvider.Format(name, obj1, obj2, obj3);
        static public string Format(string name, params object[] objs) => textProvider.Format(name, objs);

        /*
		 * HERE COMES THE RESOURCE READING 
		 */

        static public Bitmap LoadClientImageResource(string name) => new Bitmap(textProvider.GetResourceStream("qualelia.Client.Res."+ name));
        /// <summary>
        /// The name is appended to the prefix, with no separator added.
        /// </summary>
        static public Icon LoadClientIconResource(string name) => new Icon(textProvider.GetResourceStream("qualelia.Client.Res." + name));
    }
}
