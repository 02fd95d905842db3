using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The context menu of a module link node: a read-only module offers nothing; else the presenter's own module
    /// entries (ActionShowContextMenu, e.g. the module types the link can take) come first, then the shared delete entry.
    /// </summary>
    public partial class CloudPresenter
    {
        public override void ShowContextMenu(ContextMenuStrip menu)
        {
            if (m_theModule == null || m_theModule.IsReadOnly)
                return;
            ActionShowContextMenu(menu);
            menu.Items.Add(MainForm.IOUI.DeleteItem);
        }

        protected virtual void ActionShowContextMenu(ContextMenuStrip menu)
        {
        }

        /// <summary>
        /// Adds the "add module" (insert) or "replace module" submenu with the main window's shared items of the
        /// given module types, sorted; nothing when none of them has an item.
        /// </summary>
        protected void AddModuleMenuItems(ModuleType[] modTypes, ContextMenuStrip menu, bool isInsert)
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
}
