using System.Linq;
using System.Windows.Forms;
using qualelia.Client.IoManager;

/// <summary>
/// Tag (iomls) of a node of the configuration's own entries (address books, SNMP, ...), whose
/// handler is a ConfigNodeHandler, the readable twin of iomls: the node's menu, page, tooltip,
/// help topic and state are the handler's.
/// </summary>
internal class ConfigNodeTag : iomls
{
    internal readonly ConfigNodeHandler Handler;

    public ConfigNodeTag(iomie main, ConfigNodeHandler handler) : base(main, handler.Item)
    {
        Handler = handler;
    }

    public override object iomx => Handler.DisplayItem;
    public override bool iomz => Handler.IsDeletable;
    public override object iopa() => Handler.GetDataObject();
    public override void iopb(ContextMenuStrip menu)
    {
        // The add-interface items are shared by every menu; Mono leaves an item in the drop-down it was in when
        // another adds it, and the second menu showed blank: they leave the last menu first.
        foreach (ToolStripItem item in iomjp.apt.iomag.Concat(new[] { iomjp.apt.iomah, iomjp.apt.iomai, iomjp.apt.iomaj, iomjp.apt.iombm }))
            item?.Owner?.Items.Remove(item);
        Handler.UpdateContextMenu(menu);
    }

    public override Control iopc()
    {
        Control page = Handler.GetControl();
        // An interface page (the address books page) is no panel page (iomid): it gets its object here.
        (page as qualelia.Client.IIoInterfaceControl)?.UpdateObject(iopa(), avj);
        // A configuration page (the protection page) gets the configuration it works on.
        if (page is IFilteredConfigurationControl filtered && iopa() is iocagx config)
            filtered.SetData(new IoConfigurationConfigurationControl(config), config);
        return page;
    }

    public override string iona => Handler.Description;
    public override string iopd() => Handler.GetHelpFile();
    public override global::iomx iopf() => Handler.GetState();
}
