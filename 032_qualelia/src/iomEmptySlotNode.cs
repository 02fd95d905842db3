using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Node of an empty slot (a module of type None): its page is the one ioMMG.cs chooses for it (the placeholder page
/// DummyModuleControl, the L2B one for an L2B module, none for the unconfigured FOB modules), the placeholder page
/// being its panel version FobPlaceholderPage, kept under the key ioMMG.cs keeps it by.
/// </summary>
internal class iomEmptySlotNode : iommg
{
    public iomEmptySlotNode(iomie manager, iocals slot) : base(manager, slot)
    {
    }

    public override Control iopc()
    {
        if (avj.iomt["DummyModuleControl"] == null)
            avj.iomt["DummyModuleControl"] = new FobPlaceholderPage();
        return base.iopc();
    }
}
