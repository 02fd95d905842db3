namespace qualelia.Client.Properties
{
	/// <summary>
	/// Images and text of the user management form's tree and status rows (UserManagementForm): the
	/// client node, a connected server, a server with active user protection, and the name the
	/// status row gives domain users.
	/// </summary>
	partial class Resources
	{
		internal static System.Drawing.Bitmap client16 => (System.Drawing.Bitmap)ResourceManager.GetObject("client16", resourceCulture);
		internal static System.Drawing.Bitmap UMConnectIcon => (System.Drawing.Bitmap)ResourceManager.GetObject("UMConnectIcon", resourceCulture);
		internal static System.Drawing.Bitmap UMLock => (System.Drawing.Bitmap)ResourceManager.GetObject("UMLock", resourceCulture);
		internal static string UMActiveDomainUsersName => ResourceManager.GetString("UMActiveDomainUsersName", resourceCulture);
	}
}
