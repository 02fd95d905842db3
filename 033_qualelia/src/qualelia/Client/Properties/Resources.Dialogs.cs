namespace qualelia.Client.Properties
{
	/// <summary>
	/// Images and texts of the dialogs: the out-of-memory picture (OutOfMemoryForm), the user kinds
	/// of the user selection (SelectUsersForm), the login picture (LoginForm) and the messages of
	/// the AD user provider (ADHelperImplementation).
	/// </summary>
	partial class Resources
	{
		internal static System.Drawing.Bitmap oops => (System.Drawing.Bitmap)ResourceManager.GetObject("oops", resourceCulture);
		internal static System.Drawing.Bitmap webserver => (System.Drawing.Bitmap)ResourceManager.GetObject("webserver", resourceCulture);
		internal static System.Drawing.Bitmap desktop => (System.Drawing.Bitmap)ResourceManager.GetObject("desktop", resourceCulture);
		internal static System.Drawing.Bitmap LoginPicture => (System.Drawing.Bitmap)ResourceManager.GetObject("LoginPicture", resourceCulture);
		internal static string ADNotSupportedInfo => ResourceManager.GetString("ADNotSupportedInfo", resourceCulture);
		internal static string UserChangePassword16Warn => ResourceManager.GetString("UserChangePassword16Warn", resourceCulture);
		internal static string UserChangePasswordAsciiWarn => ResourceManager.GetString("UserChangePasswordAsciiWarn", resourceCulture);
	}
}
