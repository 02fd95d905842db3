namespace qualelia.CaptureCAM
{
	using System.Windows.Forms;
	using qualelia.CaptureCAM.Utility;

	/// <summary>
	/// Defines all the capture CAM player status values.
	/// </summary>
	public enum CCPlayerStatus
	{
		/// <summary>No playback activity.</summary>
		Stopped = 0,

		/// <summary>Currently not connected to CaptureCAM server.</summary>
		NotConnected = 1,

		/// <summary>No videos found for this CaptureCAM source.</summary>
		NoVideo = 2,

		/// <summary>No records available for a given timecode.</summary>
		NoRecords = 3,

		/// <summary>Video is playing.</summary>
		Playing = 4,

		/// <summary>Decompression of a frame failed.</summary>
		ReplayError = 5,

		/// <summary>Access to resource denied.</summary>
		AccessDenied = 6,

		/// <summary>Paused</summary>
		Paused = 7
	}

	/// <summary>
	/// Defines all the capture CAM player commands values.
	/// </summary>
	public enum CCPlayerCommand
	{
		/// <summary>Perform no playback activity.</summary>
		Stop = 0,
		/// <summary>Play live video.</summary>
		Live = 1,
		/// <summary>Play replay video.</summary>
		Replay = 2,
		/// <summary>No command: the player stops, as with Stop.</summary>
		None = Stop
	}

	/// <summary>
	/// Specifies which live (sub-) stream to use.
	/// </summary>
	public enum CCPlayerLiveStream
	{
		/// <summary>Automatically select a live stream by the available resolution.</summary>
		Auto = -1,
		/// <summary>Request the main stream.</summary>
		Main = 0,
		/// <summary>Request the first alternative stream.</summary>
		Alt1 = 1,
		/// <summary>Request the second alternative stream.</summary>
		Alt2 = 2,
	}
}
