using System;
using System.IO;
using System.ServiceModel;

namespace qualelia.CaptureCAM.HMI
{
    /// <summary>How an HMI desktop is captured; DesktopInfo.SupportedModes combines them.</summary>
    [Flags]
    public enum HMICaptureMode
    {
        None = 0,
        GDIPlus = 1,
        DirectX = 2
    }

    /// <summary>Diagnose commands of an HMI capture service (HMIDiagCommand.CommandType).</summary>
    public enum HMICommandType
    {
        CreateSupportFile = 0,
        GetSupportFileStatus
    }

    public enum HMISupportFileStatus
    {
        Error = 0,
        Pending,
        Success
    }

    /// <summary>Desktop, screenshots and diagnostics of an HMI capture service.</summary>
    [ServiceContract]
    public interface IHMICamWCFInfoService3
    {
        [OperationContract] DesktopInfo GetDesktopInfo();
        [OperationContract] byte[] GetScreenshot();
        [OperationContract] byte[] DoDiagCommand(HMIDiagCommand command);
        [OperationContract] bool IsPasswordValid(string encryptedPassword);
        [OperationContract] byte[] GetScreenshotWithPassword(string encryptedPassword);
    }

    /// <summary>Files (support files) of an HMI capture service, streamed.</summary>
    [ServiceContract]
    public interface IHMICamWCFFileService
    {
        [OperationContract] Stream GetFile(string path);
    }
}
