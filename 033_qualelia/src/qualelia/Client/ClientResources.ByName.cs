namespace qualelia.Client
{
	/// <summary>
	/// Texts of the client read by resource name (the user management form's status rows:
	/// UMPdaNotConnected, UMActiveAdmin, UMActiveDomainUser, ...). getFormat fills the text's
	/// placeholders {0}, {1}, ... with the arguments; a name without a text gives the name itself,
	/// so a missing entry still shows something readable.
	/// </summary>
	partial class ClientResources
	{
		internal static string GetResString(string name)
		{
			return ResourceManager.GetString(name, resourceCulture) ?? name;
		}

		internal static string getFormat(string name, params object[] args)
		{
			return string.Format(GetResString(name), args);
		}
	}
}
