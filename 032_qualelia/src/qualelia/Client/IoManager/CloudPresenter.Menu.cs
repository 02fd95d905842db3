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
        protected void AddModuleMenuItems(ModuleType[] modTypes, ContextMenuStrip menu, bool isInsert) => iomls.AddModuleItems(modTypes, menu, isInsert);
    }
}
