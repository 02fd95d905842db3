// The names the I/O manager's pages call its text lookup by: all are ResourceHelper.
global using StringResources = ResourceHelper;
global using Strings = ResourceHelper;
global using LocalizedStrings = ResourceHelper;
global using Translator = ResourceHelper;
global using TextResources = ResourceHelper;
global using StrResManager = ResourceHelper;
global using ResourceText = ResourceHelper;
global using IOManagerRes = ResourceHelper;
// The TwinCAT symbol browser (qualelia/Controls/TwinCATSymbolBrowser.cs) reads its texts and images as IoResources.
global using IoResources = ResourceHelper;
// The camera preview (qualelia/Manager/CCMosaicCtrl.cs) reads its texts and images as Texts.
global using Texts = ResourceHelper;
// The EtherCAT telegram page (EthercatTelegramControl.cs) reads its status texts as Localization.
global using Localization = ResourceHelper;
// The Sigmatek interface page (Gui/SigmatekInterfaceControl.cs) reads its texts as IoManagerText.
global using IoManagerText = ResourceHelper;
// The IEC 61850 server page (Iec61850ServerConfigControl.cs) reads its texts as IoManagerLanguage and IoLanguageResource (ResString).
global using IoManagerLanguage = ResourceHelper;
global using IoLanguageResource = ResourceHelper;
// The OPC client interface page (Controls/OpcClientInterfaceControl.cs) reads its band titles as TextLanguageConverter (LCT).
global using TextLanguageConverter = ResourceHelper;
