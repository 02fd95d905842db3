using System.Windows.Forms;

namespace qualelia.Controls
{
    /// <summary>
    /// Handler of the "Devices" node under a PN master's TAP node (X42): its page is the TAP explorer (PnTapModuleControl,
    /// kept under the key the I/O explorer gives it, "PNTapControl"), handed the master.
    /// </summary>
    public class PnTapNode : iomls
    {
        public PnTapNode(iomie manager, iocahb linkKind, IocashPNInet master) : base(manager, iomrc.MasterLink(master, linkKind))
        {
            Master = master;
        }

        public IocashPNInet Master { get; private set; }

        public override object iopa() => new IoConfigNode(Master);

        public override object iomx => Master;

        public override Control iopc()
        {
            Control control = this.avj.iomt["PNTapControl"] as Control;
            if (control == null)
            {
                control = new PnTapModuleControl();
                this.avj.iomt["PNTapControl"] = control;
            }
            return control;
        }
    }
}
