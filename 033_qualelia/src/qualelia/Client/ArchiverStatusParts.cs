using System.Drawing;

namespace qualelia.Client
{
	/// <summary>Positions of the images in the archiver status strip (16x16 each).</summary>
	internal static class ArchiverImages
	{
		public const int NotConnected = 0;     // no servers
		public const int ServerRunning = 1;
		public const int ServerStopped = 2;    // server stopped, file stopped
		public const int Level = 3;
		public const int HDLevel = 4;
		public const int DBLevel = 5;
		public const int KafkaLevel = 6;
		public const int MindSphereLevel = 7;
		public const int MqttLevel = 8;
		public const int Inactive = 9;         // overlay
		public const int Active = 10;          // overlay
		public const int File = 11;            // file being recorded
		public const int CopyingFile = 12;
		public const int WaitingForJob = 15;   // file waiting for data
		public const int WaitingForTrigger = 16;
		public const int QDrive = 17;
		public const int QdLastFile = 18;
		public const int QdCurrentFiles = 19;
		public const int FileQd = 20;
		public const int ParquetLevel = 23;
		public const int OrcLevel = 24;
		public const int Starting = 25;
		public const int RecordingWaitingForJob = 26;
	}

	partial class ClientResources
	{
		/// <summary>Image of the analyzer menu entries.</summary>
		internal static Bitmap analyzer => img_qualeliaAnalyzer;
	}
}

namespace qualelia.Client.MultiLanguage
{
	/// <summary>Texts of the client by name ("qualelia.Client.ClientResources"), formatted with args.</summary>
	internal static class MLHelpers
	{
		public static string TranslString(string name, params object[] args)
		{
			return ibalm.ibaa(name, args);
		}
	}
}
