using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Node of a PLC-5 or SLC 500 module (CAbPlcModule): its module page is made for the module's controller kind
/// and kept once a kind ("Plc5ModuleControl", "Slc500ModuleControl"), as the presenter of these
/// modules (Ab500Presenter, qualelia/Client/IoManager/TreeViewPresenters.cs) keeps it.
/// </summary>
internal class iomAbPlcNode : iommg
{
    public iomAbPlcNode(iomie manager, iocals slot) : base(manager, slot)
    {
    }

    public override Control iopc()
    {
        CAbPlcModule module = (CAbPlcModule)this.iomf;
        string key = module.iojn == ModuleType.SLC500 ? "Slc500ModuleControl" : "Plc5ModuleControl";
        Control control = avj.iomt[key] as Control;
        if (control == null)
        {
            control = new qualelia.Controls.Plc5ModuleControl(module.PlcType);
            avj.iomt[key] = control;
        }
        return control;
    }
}
