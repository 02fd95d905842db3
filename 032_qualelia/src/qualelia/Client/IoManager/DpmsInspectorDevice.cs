// The licence entry of the DPMS inspector's device page (DpmsInspectorDeviceControl.cs: btAddLicense) is the device licence
// code form, given the device's name: the server adds the code (DiagCommandType.Licensing) or refuses it.
global using DpmsExternalLicenseInstaller = qualelia.Client.DeviceLicenseCodeForm;

using System;
using System.IO;
using System.Windows.Forms;
using qualelia.ServerConfig;


namespace qualelia.Client.IoManager
{
    /// <summary>The I/O manager as its pages reach it from outside the window: the connected server.</summary>
    internal static class IoManagerDllHelper
    {
        /// <summary>The diagnose provider of the connected server (the window's iomhb); true stops a running acquisition first.</summary>
        public static IDiagnoseProvider GetManager(bool stopIfRunning)
        {
            return iomjp.ape == null ? null : iomjp.ape.iomhb(stopIfRunning);
        }
    }
}

namespace qualelia.Client.IoManager.Dpms
{
    /// <summary>DPMS helpers: the server's diagnose index of a device.</summary>
    internal static class DpmsHelpers
    {
        /// <summary>The diagnose index the server gives the device of that name and type (DpmsDeviceControl.GetDeviceDiagIndex).</summary>
        public static int GetGlobalId(string deviceName, DpDiagDeviceType deviceType, IDiagnoseProvider3 provider)
        {
            return DpmsDeviceControl.GetDeviceDiagIndex(deviceName, deviceType, provider);
        }
    }

    /// <summary>The device page of a DPMS inspector, as the inspector drives it.</summary>
    public interface IDpmsInspectorDeviceControl
    {
        /// <summary>Shows the device of that id with that caption and image (the status and hex text of the selection are handed along).</summary>
        void Update(string caption, int imageIndex, SelectPageStatus status, string id, string hex);

        /// <summary>Takes the inspector's images and its DPMS access.</summary>
        void SetImageList(DpmsInspectorGlobal global);
    }

    /// <summary>The status of the page selected in a DPMS inspector (the callers name no value).</summary>
    public enum SelectPageStatus
    {
    }

    /// <summary>What all pages of a DPMS inspector share: its images and the DPMS access.</summary>
    public class DpmsInspectorGlobal
    {
        public DpmsInspectorGlobal(ImageList imageList, DpmsApi dpmsApi)
        {
            ImageList = imageList;
            DpmsApi = dpmsApi;
        }

        public ImageList ImageList { get; private set; }

        public DpmsApi DpmsApi { get; private set; }
    }

    /// <summary>The DPMS access of an inspector: the server connection to the DPMS device (null: none, then DPMS is not available).</summary>
    public class DpmsApi
    {
        public DpmsApi(IDiagnoseProvider3 dpmsInterface)
        {
            DpmsInterface = dpmsInterface;
        }

        public IDiagnoseProvider3 DpmsInterface { get; private set; }

        public bool DpmsIsAvailable
        {
            get { return DpmsInterface != null; }
        }
    }

    /// <summary>
    /// The DPMS licence information block that the device page's hex view shows. Its layout is in no file: the block
    /// holds no field here, so the view holds sizeof = 1 byte.
    /// </summary>
    public struct LicensInfoDataBase
    {
    }

    /// <summary>The hex view of the DPMS device page (the tree's hex viewer): it shows and edits the buffer it is given.</summary>
    public class DpmsHexEdit : HexViewer
    {
        public void SetBuffer(byte[] buffer)
        {
            SetData(buffer);
        }
    }

    /// <summary>
    /// The firmware actions of a DPMS device, over its server connection: back to the factory firmware (DoUpload, the
    /// Factory button) or a firmware file chosen by the user (ShowSelect).
    /// </summary>
    public class DpmsFirmwareDialog
    {
        private readonly IDiagnoseProvider3 dpms;

        public DpmsFirmwareDialog(IDiagnoseProvider3 dpmsInterface)
        {
            dpms = dpmsInterface;
        }

        /// <summary>Asks, then has the device load its factory settings.</summary>
        public void DoUpload()
        {
            if (MessageBox.Show("Load the factory settings into the DPMS device?", "DPMS", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;
            Send(DiagCommandType.FactorySettings, null);
        }

        /// <summary>Lets the user choose a firmware file and sends it to the device.</summary>
        public void ShowSelect()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                Send(DiagCommandType.BoardUpdateFirmware, File.ReadAllBytes(dlg.FileName));
            }
        }

        private void Send(DiagCommandType command, object argument)
        {
            try
            {
                using (new qualelia.Utility.WaitCursor())
                    dpms.DoCommandEx(command, argument);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
