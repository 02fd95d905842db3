using System.Collections.Generic;
using qualelia;
using qualelia.Client.IoManager.Dpms;
using qualelia.IoConfiguration;
using qualelia.QualeliaIOGui;

// The AR node under a PN master's TAP node (X42): the PROFINET diagnostics of an application relation (AR) of the
// device the TAP sees, shown by PNDiagARControl. UpdateConfig: a page added an object to a module (PNDiagARControl's
// "Create diag"): the configuration is checked again.
public partial class iomjp
{
    internal void UpdateConfig(iocalv module)
    {
        module?.iocar();
    }

    /// <summary>Handler of the AR node (item: the PN master); its page is PNDiagARControl, handed this node.</summary>
    public class Data : iomls, IViewControlledObject
    {
        public Data(iomie manager, IocashPNInet master, int arIndex) : base(manager, master)
        {
            Device = new TapDevice(master);
            ArIndex = arIndex;
        }

        public TapDevice Device { get; private set; }

        public int ArIndex { get; private set; }

        /// <summary>The node's AR of the device last read; null while none is read or the device has fewer ARs.</summary>
        public CPNARInfo SelectedAR()
        {
            CPNDeviceInfo info = Device.GetDeviceInfo();
            return info == null || ArIndex >= info.ARs.Count ? null : info.ARs[ArIndex];
        }

        public override object iopa() => this;

        public override System.Windows.Forms.Control iopc()
        {
            System.Windows.Forms.Control control = this.avj.iomt["PNDiagARControl"] as System.Windows.Forms.Control;
            if (control == null)
            {
                control = new qualelia.Client.PNDiagARControl();
                this.avj.iomt["PNDiagARControl"] = control;
            }
            return control;
        }
    }

    /// <summary>The device a PN master's TAP sees: the master (Module) and the device's details last read.</summary>
    public class TapDevice
    {
        private CPNDeviceInfo info;

        public TapDevice(IocashPNInet master)
        {
            Module = master;
        }

        public IocashPNInet Module { get; private set; }

        public CPNDeviceInfo GetDeviceInfo() => info;

        public void SetDeviceInfo(CPNDeviceInfo deviceInfo)
        {
            info = deviceInfo;
        }

        /// <summary>The ARs changed between a request and its answer: the next request asks for the AR now at the node's index.</summary>
        public void NotifyARSelectionChanged()
        {
        }
    }
}
