// Names the client's files use for classes the tree already holds under another name or in a
// namespace the using file does not import. Aliases only: no copy of any class.
// Kafka connection page (ibaid) and Kafka time level (ibaih) sub panels.
global using ibagi = qualelia.KafkaSASLSettingsCtrl;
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
// Upload of local files to a server folder ("%serverpath%..." included): the I/O manager's upload dialog
// (032's ServerFileTransfer.cs), which ibabu and ClientInstanceControl name iomc.
global using FileUploadForm = iomc;
global using ServerFileUploadDialog = iomc;
// The float format editor of the HD events grid (qualelia/Client/EventFloatFormat.cs).
global using CommentPatternPresenter = qualelia.Client.RepositoryItemEventFloatFormatEdit;
