using System.Reflection;

namespace qualelia.CaptureCAM
{
	/**
	 * <summary>Camera view access logging format</summary>
	 */
	public enum AccessLogFormat
	{
		Default = 0,
		CSV
	}

	public enum ApplicationToLogIn
	{
		Undefined = 0,
		qualeliaCapture,
		ScreenCam
	}

	public enum CameraRecordingMode
	{
		Always       = 0,
		DefaultOn    = 1,
		DefaultOff   = 2,
		Never        = 3
	}

	public enum CCManagementMessageType
	{
		Debug,
		Info,
		Warning,
		Error
	}

	public enum CameraType
	{
		Unknown = 0,
		PicoloAnalog,
		UxH264Analog,
		Axis,  
		CNBNetCam, 
		SonyNetCam,
		GigE,
		PanasonicCam,
		OnvifCam,
		RTSPCam,
		HMICam,
		VirtualMachineVisionCam,
		GigE_CVB,
		GigE_eBUS,
		GigE_eBUS_Slave, // not configurable, only datatype for IDigitalVideoSource
		LastCameraType,
		Undefined = Unknown,
		MAX = LastCameraType
	}

    public enum CameraState
    {
        Disabled = 0,
        CheckingConfig,
        ConfigError,
        StorageLoadingIndex,
			StorageCreatingVideo,
			StorageInitializeDB,
        StorageError,
        StorageInitialized,
        StartRecording,
        NoVideo,
        Recording,
        RecordingError,
        Stopped,
        NoLicense,
        RecordingDisabled,
        RecordingDisabledLiveAvailable,

        StorageCheckingFiles,

        LastCameraState,
    }

	/** <summary>Event argument for editbox change events</summary> */
	public delegate void CamViewRibbonEditValueChanged(ICamViewRibbonItem sender, object value);

	/**
	 * <summary>Message types, sent by Serviceclient to Camview</summary>
	 */
	public enum CamviewMessage
	{
		AxisKeypadAccessViolation = 0,
    CamCannotBeMaster
	}

	// Diagnose commands
	/** <summary>All supported diagnose commands in CC</summary> */
	public enum CCDiagnoseType
	{
		CameraStatistics = 0,
		CameraStatisticsHistory,
		CameraResetStatistics,
		GigECameraInfo,
		SNMPGetDiag,
		SNMPGetObjectInfo,
		SNMPResetServerDiag,
		SNMPGenerateMibFiles,
		SNMPGetCurrentConfig,
		SNMP_Device_Setup = SNMPGetCurrentConfig, // last of the legacy types
		GetServerCapabilities,
		GetNdisAdapters,
		TimeSync,
		ActivateGracePeriod,
		CacheClientName,
		ReinitializeStorage,			// UX only
		GetNvDevices, 
		CreateSupportFile,
		GetDefaultDisplaySettings,
    	IsRemoteConfigDisabled,
    	AccessLog,
		RTSPGetDiag,	//RTSP
	} //enum CCDiagnoseType

	[Obfuscation]
	public enum CCServerSupportFileStatus
	{
		/// <summary> Error occured while creating server support file.    </summary> 
		Error = 0,
		/// <summary> Server support file creation is pending or in progress.</summary> 
		Pending,
		/// <summary> Server support file creation was successful.           </summary> 
		Success
	} //enum CCServerSupportFileStatus
}
