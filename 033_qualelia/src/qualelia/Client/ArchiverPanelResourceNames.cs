// The obfuscated ClientResources names that the client's archiver panels and view providers use,
// joined to the readable resources of the same meaning. As in the other parts of ClientResources: the obfuscator numbered
// the resource properties in their alphabetical order (iba+a..z, then iba+aa..zz); the tree's list lacks
// a few entries, so each name was matched near its position and checked against what its caller shows.
namespace qualelia.Client
{
	partial class ClientResources
	{
		// ibaig, the DB time level panel: the table label, the "check table" question and caption, and the
		// texts of the ID and value column choices of its profile description.
		internal static string ibaep => DBTable;
		internal static string ibaen => DBSignalsChangedCheckTable;
		internal static string ibacx => CheckTable;
		internal static string ibaev => DBTimeNone;
		internal static string ibafb => DBTimeSignalId;
		internal static string ibafc => DBTimeSignalName;
		internal static string ibaex => DBTimeSignalComment1;
		internal static string ibaez => DBTimeSignalComment2;
		// ibagn: the tool tip of the MariaDB (MySQL) licence count.
		internal static string ibaaq => ArchiverLicenseDbMysql;
		// ibahr: the message and caption when a profile takes a name another profile has.
		internal static string ibaaa => ArchiverDuplicateProfileName;
		internal static string ibaab => ArchiverDuplicateProfileNameTitle;
		// ibaih: the Kafka level's connection test succeeded.
		internal static string ibadw => ConnTestOk;
		// InspectraChannelInfo: the module text before the module number of an Inspectra channel.
		internal static string ibaix => InspectraExpert;
	}
}
