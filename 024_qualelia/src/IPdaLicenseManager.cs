using System;


namespace qualelia
{
	public interface IPdaLicenseManager
	{
		/// <summary>
		/// Release each acquired number with ReleaseLicense, passing the same licenseNr.
		/// </summary>
		bool AcquireLicense(int licenseNr);
		void ReleaseLicense(int licenseNr);
	}

	[Flags]
	public enum PdaClientRightsFlag
	{
		/// <summary>
		/// Admin and AllNonAdmin share one value. CombineMask adds 0x10 and 0x80
		/// (SaveLayoutOnServer, LoadLayoutFromServer) on top of it.
		/// </summary>
		Admin = 0x30236F,
		AllNonAdmin = 0x30236F,
		CombineMask = 0x3023FF,

		CloseClient = 0x01,
		SwitchBetweenLayouts = 0x02,
		ChangeLayout = 0x04,
		ChangeServer = 0x08,
		SaveLayoutOnServer = 0x10,
		ChangePassword = 0x20,
		UseMenuAndToolbar = 0x40,
		LoadLayoutFromServer = 0x80,
		InteractWithViews = 0x100,
		SendManualTriggers = 0x200,
		/// <summary>
		/// This field and ForceDisplayStyle and AutoDisconnectOnInactivity span three bits each.
		/// Read them by masking, not with HasFlag on a single bit.
		/// </summary>
		AutoCloseOnInactivity = 0x1C00,
		ResizeClient = 0x2000,
		ForceDisplayStyle = 0x1C000,
		AutoDisconnectOnInactivity = 0xE0000,
		HdAnnotation = 0x100000,

		HdAnnotationConfig = 0x200000,

		// the names the client's main window uses
		Default = AllNonAdmin,
		SelectLayout = SwitchBetweenLayouts,
		LoadSaveLayout = ChangeLayout,
		ChangeView = ChangeLayout,
		CanReadLayout = LoadLayoutFromServer,
		CanWriteLayout = SaveLayoutOnServer,
		Interaction = InteractWithViews,
		PdaClient_AllowManualTrigger = SendManualTriggers,
		FullScreenMode = ForceDisplayStyle,
		PdaSettings = UseMenuAndToolbar,
		// rights of the layout center and the expression editor (next free bits, not part of Admin)
		LayoutCenter = 0x400000,
		UseLayoutCenterAfterLogin = 0x800000,
		CanSetLayoutInSettings = 0x1000000,
		EditExpressions = 0x2000000,
		// the names of the client's dialogs (open project, AD login)
		ModifyVisualization = ChangeLayout,
		ManageLayouts = SaveLayoutOnServer,
		CreateQualeliaAnalyzer = 0x4000000,
		ModifyQualeliaAnalyzer = 0x8000000,
		MayChangeDefaultTemplate = 0x10000000
	};
}
