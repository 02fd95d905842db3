namespace qualelia.Client
{
	partial class ClientResources
	{
		// LoadAddressBooksForm: the note above the list when address books of the project differ from the loaded ones.
		internal static string Project_load_ab_files_missing => GetResString("Project_load_ab_files_missing");
		// LoadServerPluginsForm: the note when server plug-ins of the project differ from the loaded ones (by its position among the names).
		internal static string ibakm => LoadProjectServerPluginConflict;
	}
}
