// Names the client's files use for classes the tree already holds under another name or in a
// namespace the using file does not import. Aliases only: no copy of any class.
// The data store dialog (ibagn) builds its panels through ibagq.cs; each panel below is the
// readable class of the same page (same cache key / constructor / panel interfaces).
global using ibahr = qualelia.Controls.ibahr;                                   // "Profiles"
global using ibaia = qualelia.Client.View.ibaia;                                // HD diagnostics
global using ibaht = qualelia.Controls.ArchiverTriggerPoolCtrl;                 // "TriggerPool"
global using ibahh = qualelia.Controls.ArchiverLevelModeCtrl;                   // "Mode"
global using ibahm = qualelia.ArchiverLevelTechnostring;                        // "TechnoFields"
global using ibahu = qualelia.Client.Properties.ArchiverVideoTriggersCtrl;      // "Video"
global using ibahi = ArchiverLevelPost;                                         // "PostProc"
global using ibahn = cytaRio.ArchiverMeasuringLocationsCtrl;                    // "MeasuringLocations" (ibaa = help engine)
global using ibags = qualelia.UI.ArchiverImageTriggersCtrl;                     // "Image"
global using ibagw = qualelia.Client.Admin.ArchiverLevelFilesCtrl;              // "Files" (static ibaa = removeInvalidFilenameChars)
global using ibahe = cytaRio.Gui.Archiver.DBTimeLevelModeCtrl;                  // "DBTimeLevelModeCtrl"
global using ibaja = qualelia.Client.MindSphereLevelCtrl;                       // "MindSphereLevelCtrl"
global using ibaiq = qualelia.Client.HDArchiverLevelCtrl;                       // "HDLevel", (IHdReader)
global using ibahz = cytaRio.HDEventsCtrl2;                                     // HD events, (CIoConfig, IHdReader)
global using ibaij = qualelia.Client.qualeliaKafkaTimeTopicsCtrl;               // Kafka time topics
global using ibajj = qualelia.Client.MqttTimeTopicsCtrl;                        // MQTT topics
global using ibajh = cytaRio.Configuration.Controls.Devices.MqttTimeLevelCtrl;  // MQTT level
global using ibagv = cytaRio.Client.Controls.ArchiverConfig.ArchiverLevelCtrl;  // "Level"
global using ibagt = cytaRio.Client.Controls.ArchiverConfig.ArchiverLevelAdvanced; // "Advanced"
global using ibagu = cytaRio.Client.Controls.ArchiverConfig.ArchiverLevelCleanup;  // "Cleanup"
global using ibahs = qualelia.Server.GUI.Config.ArchiverQDRLevelCtrl;           // "QDRLevel"
// ML property pages handed to ibahp, one per ML type (ibagq.cs TreeItemDataML).
global using ibajb = qualelia.View.MLOffsetProperties;
global using ibajc = qualelia.View.MLPreWelderProperties;
global using ibajd = qualelia.View.MLReversingProperties;
global using ibaje = DeviceTasks.LevelConfiguration.MLDividingPreProperties;
global using ibajf = DeviceTasks.LevelConfiguration.MLStandardProperties;
// Kafka connection page (ibaid) and Kafka time level (ibaih) sub panels.
global using ibagi = qualelia.KafkaSASLSettingsCtrl;
global using ibagj = qualelia.KafkaSSLSettingsCtrl;
global using ibaic = qualelia.KafkaEventHubSettingsCtrl;
// Profile list of the profiles page (ibahr).
global using ibamp = ProfileListBox;
// The layout view (cytaRio/ibacw.cs: new ibacx(client, host, guid, locked); ibaq = GetGuiResourceCount).
global using ibacx = qualelia.Client.View.Layout.LayoutView;
// Inspectra channel of the data store (cytaRio/ibafi.cs: new ibafc(moduleId), getModuleId, Valid ...).
global using ibafc = cytaRio.Client.View.InspectraChannelInfo;
// The client's server connection (ibaau: Connected, ServerName, GetUsers) as LoginForm and
// ArchiverImageTriggersCtrl name it.
global using ServerConnection = ibaau;
// ConfigureFixedSize.cs declares the settings in qualelia.FixedSizeAX; ibaaz.cs (namespace qualelia) uses them.
global using FixedSizeSettings = qualelia.FixedSizeAX.FixedSizeSettings;
// The view preferences node (ViewPreferences.cs: new iban(clientInstanceControl); ibab loads, ibac stores).
global using iban = qualelia.Client.ClientPreferencesTab;
// The client's print colours (viapptool/Printing.cs), stored under Preferences\Print.
global using PdaPrintColorSettings = viapptool.ColorPrintSettings;
// Upload of local files to a server folder (Missing/Group3 ClientForms.cs).
global using ServerFileUploadDialog = qualelia.Client.FileUploadForm;
// The HD event trigger editor (qualelia/HDEventTriggerCtrl.cs) on the HD events page (ibaia).
global using TriggeringControl = qualelia.HDEventTriggerCtrl;
// The float format editor of the HD events grid (qualelia/Client/EventFloatFormat.cs).
global using CommentPatternPresenter = qualelia.Client.RepositoryItemEventFloatFormatEdit;
