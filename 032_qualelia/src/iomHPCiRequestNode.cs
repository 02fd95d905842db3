using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Node of an HPCi request module (iocabo): its page is the HPCi module page in request mode (its "Select
/// symbols" link and Symbol cells open the HPCi symbol browser on the whole address book), kept under
/// "HPCiRequestModuleControl" as the presenter of these modules (HpciRequestPresenter,
/// qualelia/Client/IoManager/TreeViewPresenters.cs) keeps it.
/// </summary>
internal class iomHPCiRequestNode : iommg
{
    public iomHPCiRequestNode(iomie manager, iocals slot) : base(manager, slot)
    {
    }

    public override Control iopc()
    {
        Control control = avj.iomt["HPCiRequestModuleControl"] as Control;
        if (control == null)
        {
            control = new iomvt(false);
            avj.iomt["HPCiRequestModuleControl"] = control;
        }
        return control;
    }
}
