// The images and texts the data store pages (topics, image triggers, status tree) read under names
// the resources hold under others: joined to the resource of the same picture or text.
using System.Drawing;

namespace qualelia.Client.Properties
{
	partial class Resources
	{
		internal static Bitmap addTool => plus;
		internal static Bitmap copyTool => copy;
		internal static Bitmap pasteTool => paste;
		internal static Bitmap upTool => up;
		internal static Bitmap downTool => down;
		internal static Bitmap up_16x16 => up;
		internal static Bitmap down2 => down;
		internal static Bitmap minus_16x16 => img_remove;
		internal static Bitmap Info => img_info;
		internal static Bitmap OnlineQuestionHS => img_info;
		internal static Bitmap ImageTriggerImages => imagetriggerimages;
	}
}

namespace qualelia.Client
{
	partial class ClientResources
	{
		/// <summary>Recording states of a file in the archiver status tree.</summary>
		internal static string Recording => ResourceManager.GetString("Recording", Culture);
		internal static string WaitingForTrigger => ResourceManager.GetString("WaitingForTrigger", Culture);
		internal static string RecordingWaitingForTrigger => ResourceManager.GetString("RecordingWaitingForTrigger", Culture);
	}
}
