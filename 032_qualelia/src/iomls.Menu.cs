using System;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>The module submenu of the tree node handlers (needs the main window's shared menu items).</summary>
public partial class iomls
{
    /// <summary>
    /// Adds the "add module" (insert) or "replace module" submenu with the shared module items of
    /// the given types, sorted; nothing when none of them has an item. As the window's FilterModuleTypes, only
    /// types the configuration grants or virtual ones, unless Shift is held (or iomjp.ape.iomd).
    /// </summary>
    protected void AddModuleMenu(ModuleType[] modTypes, ContextMenuStrip menu, bool isInsert) => AddModuleItems(modTypes?.Where(t => (Control.ModifierKeys & Keys.Shift) == Keys.Shift || iomjp.ape.iomd || iocalf.ioca(t).HasFlag(iocale.FLAG_VIRTUAL) || iomjp.ape.IoConfig.ioccx.ioca(t)).ToArray(), menu, isInsert);

    /// <summary>The submenu of AddModuleMenu, also for the configuration tree's presenters (CloudPresenter).</summary>
    internal static void AddModuleItems(ModuleType[] modTypes, ContextMenuStrip menu, bool isInsert)
    {
        if (modTypes == null || modTypes.Length == 0)
            return;
        modTypes = (ModuleType[])modTypes.Clone();
        Array.Sort(modTypes, iocalf.ioca);
        ToolStripMenuItem newModules = null;
        foreach (ModuleType type in modTypes)
        {
            int index = (int)type;
            ToolStripMenuItem[] items = iomjp.apt.iomae;
            ToolStripMenuItem menuItem = index >= 0 && index < items.Length ? items[index] : null;
            if (menuItem == null)
                continue;
            ((iomkx)menuItem.Tag).iomb = isInsert ? iomkw.ioma : iomkw.iomb;
            if (newModules == null)
                newModules = new ToolStripMenuItem(iomf.ioma(isInsert ? "addModule" : "replaceModule"));
            newModules.DropDownItems.Add(menuItem);
        }
        if (newModules != null)
            menu.Items.Add(newModules);
    }
}
