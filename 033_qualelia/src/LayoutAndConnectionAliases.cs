// Names the client's files use for classes the tree already holds under another name.
// Aliases only, no copies. Where the callers use obfuscated member names the readable class lacks,
// the gap is listed next to the alias.
global using ibaev = cytaRio.Client.View.ModuleIdProvider;                  // IModuleIdProvider, (ClientInstanceControl)
global using ibaeq = cytaRio.Client.View.InspectraProtectedSaveAndLoad;     // IProtectedSaveAndLoad
global using ibabf = cytaRio.ManageLayoutsForm;                             // (layout collection, current layout)
global using ibaaz = qualelia.qualeliaLayoutCollection;                     // file qualelia/ibaaz.cs
global using ibaay = qualelia.Data.qualeliaLayout;                          // ibaa(e, i, n) = DrawLayouts, ibab() = Clone
// The readable files of the client (ClientInstanceControl.ServerConnection.cs, PdaVectorChannelInfo.cs) name the
// server connection and its event arguments so; ibaau lacks their readable member names (see report).
global using PdaClient = ibaau;
global using ClientEventArgs = ibaam;                                       // (connection); Client = ibaa
global using CantHaveClientLicenseArgs = ibaaq;                             // no client licence left on the server
global using ibadj = qualelia.Client.View.MessageBoxForm;                   // (message, title, icon, buttons)
global using FolderShareProps = ArchiverLevelShareDlg;                     // shares dialog; callers' GetResult() = GetShares()
