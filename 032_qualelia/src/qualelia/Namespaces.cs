// Namespaces the files of qualelia/Client/ import that hold none of the types they use (markers).
// the firmware dialog (FirmwareForm.cs): its file upload dialog is PdaFileTransferForm (FileTransferAliases.cs)
namespace qualelia.View.Forms { }
// the EGD interface page (EgdInterfaceControl.Designer.cs)
namespace qualelia.DataBrowser { }
// the DGM200P card page (iomis.cs): its status record is qualelia.Driver.DiagDgm200P
namespace qualelia.Data.DGM200P { }
// the data base connection panels (IOManagerConnections.cs)
namespace qualelia.Services { }
namespace qualelia.Services.Reporting { }
