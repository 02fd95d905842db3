using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Node of a Simadyn request module (CSDRequestModule): its page is the Simadyn request module page, kept under
/// "SDRequestModuleControl" as the presenter of these modules (SdRequestPresenter, qualelia/Client/IoManager/
/// TreeViewPresenters.cs) keeps it, where the Simadyn request interface page (iomut) looks it up.
/// </summary>
internal class iomSDRequestNode : iommg
{
    public iomSDRequestNode(iomie manager, iocals slot) : base(manager, slot)
    {
    }

    public override Control iopc()
    {
        Control control = avj.iomt["SDRequestModuleControl"] as Control;
        if (control == null)
        {
            control = new jallaNex.SDRequestModuleControl(false);
            avj.iomt["SDRequestModuleControl"] = control;
        }
        return control;
    }
}
