// Names the client's files use for classes the tree already holds under another name or in a namespace
// the using file does not import. Aliases only: no copy of any class.
// ILanguageManager is served by qualelia.Client.LanguageManager (ClientViewHost), and the client casts
// that service to LCManager / CLanguageManagerWrapper, so both names are that class.
global using LCManager = qualelia.Client.LanguageManager;
global using CLanguageManagerWrapper = qualelia.Client.LanguageManager;
// The layout view of 033 (qualelia/Client/View/Layout/LayoutView.cs).
global using LayoutView = qualelia.Client.View.Layout.LayoutView;
// The IViewLayoutManager service of 033 (cytaRio/ibacw.cs).
global using ibacw = cytaRio.ibacw;
// offlineClientProvider.GetVersionInfo() answers the server's version info (as in 013's AboutForm).
global using VersionInfo = qualelia.PdaServerVersionInfo;
// ClientViewHost serves IUserInfoProvider with qualelia.Client.ibacr; the client casts that service to UserInfoProvider.
global using UserInfoProvider = qualelia.Client.ibacr;
// ClientPreferences.ViewLicenseSource (ibabo) and ClientInstance.LicenseSource hold the same setting:
// the source of the view licences (LicenseSource in ClientParts.cs).
global using ibabo = qualelia.Client.LicenseSource;
// The installer download dialog of 033 (qualelia/ibaav.cs: fields m_file, m_size, m_fileName of new FileDownloader(file, size, path)).
global using FileDownloader = qualelia.InstallerDownloader;
