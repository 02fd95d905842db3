// The server file copy dialogs under the names the certificates page, the firmware dialog and the envelope storage give them:
// uploads are iomc, downloads iomb (ServerFileTransfer.cs).
global using FileUpload = iomc;
global using FileDownload = iomb;
global using FileDownloadForm = iomb;
global using PdaFileTransferForm = iomc;
global using DownloadQuestionForm = iomb;
global using UploadQuestionForm = iomc;
