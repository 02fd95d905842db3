// The readable names the generic profile editor (qualelia/IO/GenericProfileForm.cs) gives the classes of the I/O manager
// it works with: the profiles of the server (a profile manager: its public profiles, a profile by id) and the library they
// belong to, the server connection (qualelia.Client.IoManager.ServerConnection) with the protection it keeps for the
// profiles, the container that shows a profile's protection (iomamr), the export selection dialog (iomapd) and the
// profile import dialog (InspectraProfileImportForm).
global using ProfileServer = cytaRio.Shared.ProfileManagerBase;
global using ProfileLibrary = cytaRio.Shared.ProfileManagerBase;
global using ServerConnection = qualelia.Client.IoManager.ServerConnection;
global using ServerProtectionManager = cytaRio.Shared.IProtectionManager;
global using ProtectFrame = iomamr;
global using MultiProfileSaveDialog = iomapd;
global using ProfileImportDialog = InspectraProfileImportForm;
