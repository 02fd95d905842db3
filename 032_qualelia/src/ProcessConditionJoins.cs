// The readable names the process condition profile editor (qualelia/ProcessCondition/InspectraEditProcessConditionProfilesForm.cs,
// the sibling of the orbit profile editor InspectraEditOrbitProfilesForm) gives the classes the orbit editor uses:
// the configuration's Inspectra profiles (iocjx), the protection container (iomamr), the Inspectra module page that
// owns the editor and shows the profiles again when they changed (iomaqj), the configuration (iocagx), the export
// selection dialog (iomapd) and the profile import dialog (InspectraProfileImportForm).
global using IoConfigurationManager = iocjx;
global using ProtectionPanel = iomamr;
global using InspectraProfilesManager = iomaqj;
global using IoSystemConfiguration = iocagx;
global using ExportInspectraProfilesForm = iomapd;
global using ProcessConditionProfileOtherImportForm = InspectraProfileImportForm;
