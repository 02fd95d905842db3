using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Handler of an X-Pact configuration node (item: a CXPactConfiguration of the X-Pact interface's
/// project): its page is the X-Pact configuration page (iomtw), made once and kept under its name.
/// </summary>
internal class iomXPactConfigNode : iomls
{
    public iomXPactConfigNode(iomie manager, CXPactConfiguration configuration) : base(manager, configuration)
    {
    }

    public override Control iopc()
    {
        Control control = this.avj.iomt["XPactConfigurationControl"] as Control;
        if (control == null)
        {
            control = new qualelia.iomtw();
            this.avj.iomt["XPactConfigurationControl"] = control;
        }
        return control;
    }
}
