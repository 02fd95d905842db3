using System.Drawing;

namespace qualelia.Client
{
	partial class ClientResources
	{
		/// <summary>Image of the "system language" entry of the language lists.</summary>
		public static Image SystemLanguageImage => ResourceManager.GetObject("flag_system") as Image;
	}
}
