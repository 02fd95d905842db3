// The obfuscated resource names ClientInstanceControl.HdServerAndDocking/.MenusAndToolbars use, joined to the readable resources of the
// same meaning. The obfuscator numbered the resource properties in their alphabetical order
// (iba+a..z, then iba+aa..zz); the tree's resource lists lack a few early entries, so each name was
// matched near its position (offset 4-6) and checked against what its caller shows.
namespace qualelia.Client.Properties
{
	partial class Resources
	{
		// Security_Click: "open read-only | log in as administrator" for a restricted user, with the info text.
		internal static string ibacg => SACOpenReadonly;
		internal static string ibace => SACLoginAsAdmin;
		internal static string ibacf => SACNoAdminInfo;
		// CreateAddViewImage: the large and the small plus overlay of the "add view" images.
		internal static System.Drawing.Bitmap ibabl => plus;
		internal static System.Drawing.Bitmap ibach => small_plus;
	}
}

namespace qualelia.Client
{
	partial class ClientResources
	{
		// Caption of the stop-prevention question in the acquisition stop handler.
		internal static string ibavb => StopPrevention;
		// NewProject_Click: instruction, content and the "save first | new" buttons of the task dialog.
		internal static string ibaxo => TaskNewProject_Text;
		internal static string ibaxl => TaskNewProject_Content;
		internal static string ibaxn => TaskNewProject_OptionSave;
		internal static string ibaxm => TaskNewProject_OptionNew;
	}
}
