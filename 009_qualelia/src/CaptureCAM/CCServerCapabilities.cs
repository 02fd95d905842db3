namespace qualelia.CaptureCAM
{
	/** <summary>Server capabilities: all enumerators must be synchronized with ServerCapabilities.cs</summary> */
	public enum CCServerCapabilities
	{
		/** <summary>Capability flag for retrieving files</summary> */
		FileRetrieve = 0,
		/** <summary>Capability flag for SNMP diagnose</summary> */
		SNMP,             // 1
		/** <summary>Capability flag for setting live view priorities</summary> */
		LiveViewPriorities,
		/** <summary>Capability flag for synchronizing cameras via PTP</summary> */
		PTP,
		/** <summary>Capability flag for not grayed out camera view "delete videos"</summary> */
		DeleteVideoStorage,
		/** <summary>Capability flag for changing general camera settings</summary> */
		GeneralCameraSettings,
		/** <summary>Capability flag for automatically moving the video storage</summary> */
		AutoMoveVideoStorage,
		/** <summary>Capability flag for changing general server settings on remote host</summary> */
		GeneralServerSettings,
		/** <summary>Capability flag for changing PDA camera assignments</summary> */
		PDASignalAssignment,
		/** <summary>Capability flag for changing the password </summary> */
		ChangePassword,
		/** <summary>Capability flag for supporting the display settings page </summary> */
		DisplaySettings,
		/** <summary>Capability flag for RTSP Server/Client</summary> */
		RtspServer,
		/// <summary>Support of autorefreshing live view display.</summary>
		LiveSessionV5,
		EndOfEnum
	}
}
