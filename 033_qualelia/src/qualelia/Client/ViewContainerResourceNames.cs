// The obfuscated resource names that the view container (RecorderContainer, ibaia) and the Kafka
// level dialog (ibaid) use, joined to the readable resources of the same meaning. The obfuscator
// numbered the resource properties in their alphabetical order (iba+a..z, then iba+aa..zz); each
// name below was matched by that position and checked against the text its caller shows.
namespace qualelia.Client.Properties
{
	partial class Resources
	{
		internal static System.Drawing.Bitmap ibam => copy;
		internal static System.Drawing.Bitmap ibabk => paste;
		internal static string ibaf => AddSignalAxis;
		internal static string ibag => AddSignalGraph;
		internal static System.Drawing.Bitmap ibaaw => img_yaxis_plus;
		internal static System.Drawing.Bitmap ibaae => img_graph_plus;
		internal static System.Drawing.Bitmap ibaat => img_signal_plus;
		internal static System.Drawing.Bitmap ibaab => img_error;
		internal static string ibas => HDEventStore_Err;
		internal static string ibap => ExportError;
		internal static string ibaq => ExportSuccess;
		internal static string ibaax => ImportError;
		internal static string ibaay => ImportErrorLine;
		internal static string ibaaz => ImportSuccess;
		internal static System.Drawing.Bitmap ibaac => img_export;
		internal static System.Drawing.Bitmap ibaai => img_import;
		internal static System.Drawing.Bitmap ibaap => img_plus;
		internal static System.Drawing.Bitmap ibaas => img_remove;
		// ibahk: the question before a checked node takes signals of another profile ({0} = profile).
		internal static string ibaev => WarningOverwriteProfile;
		internal static string iban => DeleteLayoutsConfirmation;
		internal static string ibaw => HDEventTask_ChannelClientId;
		internal static System.Drawing.Bitmap ibax => qualeliaHD24;
		internal static System.Drawing.Bitmap ibaag => img_hd_new;
		internal static System.Drawing.Bitmap ibaao => img_pda_new;
		internal static System.Drawing.Bitmap ibaaq => img_print;
		internal static string ibaba => Inspectra;
		internal static System.Drawing.Bitmap ibabh => NoLicense;
		internal static string ibabi => None;
		internal static System.Drawing.Bitmap ibabm => profile_dbtime;
		internal static string ibabn => profile_dbtime_text;
		internal static System.Drawing.Bitmap ibabp => profile_length;
		internal static string ibabq => profile_length_text;
		internal static System.Drawing.Bitmap ibabr => profile_ne;
		internal static string ibabs => profile_ne_text;
		internal static System.Drawing.Bitmap ibabt => profile_non_compressed;
		internal static System.Drawing.Bitmap ibabv => profile_normal;
		internal static string ibabw => profile_normal_text;
		internal static System.Drawing.Bitmap ibabx => profile_qdr;
		internal static string ibaby => profile_qdr_text;
		internal static string iback => TransferEventsToNewStore;
		internal static string ibacl => TransferEventsToNewStoreCaption;
		internal static string ibacm => TransferEventsToNewStoreCaptionError;
		internal static string ibacn => TransferEventsToNewStoreError;
		// the video trigger page: the default name of a new trigger and the image strip of its tree
		internal static string ibaes => VideoTrigger;
		internal static System.Drawing.Bitmap ibaet => videotriggerimages;
	}
}

namespace qualelia.Client
{
	partial class ClientResources
	{
		internal static string ibawc => StrNone;
		internal static string ibakb => Leader;
		internal static string ibaq => All;
		internal static string ibajq => KafkaParamInLib;
		internal static string ibajp => KafkaParameterConflict;
		internal static string ibal => AddParam;
		internal static string ibafg => DelParams;
		internal static string ibaiq => ImportFromCSV;
		internal static string ibahb => ExportToCSV;
		internal static string ibaec => CSVFileFilter;
		internal static string ibajf => InvalidFilename;
		internal static string ibafu => DuplicateEntriesParamList;
	}
}
