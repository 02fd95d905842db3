/*
 * Provides a module node for terminal-based modules. iopb puts terminal-adding menus before the
 * base module entries, and iopc always shows one shared editor. The static ioma builds those menus
 * from an iocbgj set of index lists. It groups analog and digital items into Input and Output
 * submenus by channel count, and splits the third list into complex and configurable submenus. The
 * items come from shared iomjp.apt arrays and are retagged on each build. Adding one to a new
 * drop-down moves it out of any earlier one, since a ToolStripItem has a single owner.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;
using DevExpress.XtraVerticalGrid;

internal class iommn : iommg
{
    public iommn(iomie manager, iocals slot) : base(manager, slot, null)
    {
    }

    /// <summary>
    /// Finds or creates the group item for a channel count, keeping groups sorted by the int in
    /// Tag. A new group goes before the first larger count or else at the end. For example, with
    /// groups tagged 2 and 8, asking for 4 inserts at index 1 to give 2, 4, 8, and asking for 4
    /// again returns that same item. Every Tag must be an int or the unboxing cast throws.
    /// </summary>
    protected static ToolStripMenuItem ioma(List<ToolStripMenuItem> groups, int channelCount)
    {

        foreach (ToolStripMenuItem toolStripMenuItem in groups)
        {
            if ((int)toolStripMenuItem.Tag == channelCount)
            {
                return toolStripMenuItem;
            }
        }
        ToolStripMenuItem toolStripMenuItem2 = new ToolStripMenuItem(global::iomf.ioma("NrChannel", channelCount));
        toolStripMenuItem2.Tag = channelCount;
        for (int i = 0; i < groups.Count; i++)
        {
            if ((int)groups[i].Tag > channelCount)
            {
                groups.Insert(i, toolStripMenuItem2);
                return toolStripMenuItem2;
            }
        }
        groups.Add(toolStripMenuItem2);
        return toolStripMenuItem2;
    }

    /// <summary>
    /// Pass 0 handles terminals.ioca with table iocbgo.iocg and items.iomam under the analog label.
    /// Pass 1 handles terminals.iocb with iocbgo.ioch and items.ioman under the digital label. Each
    /// index selects both the table entry and the menu item, so it must be in range for both
    /// arrays.
    /// </summary>
    public static void ioma(ContextMenuStrip menu, iocbgj terminals, bool ecoMode)
    {
        if (terminals == null)
        {
            return;
        }
        iomkz items = iomjp.apt;
        for (int i = 0; i < 2; i++)
        {
            int[] array = (i == 0) ? terminals.ioca : terminals.iocb;
            iocbgn[] array2 = (i == 0) ? iocbgo.iocg : iocbgo.ioch;
            ToolStripMenuItem[] array3 = (i == 0) ? items.iomam : items.ioman;
            // A null or empty list adds nothing for that pass.
            if (array != null && array.Length != 0)
            {
                ToolStripMenuItem toolStripMenuItem;
                if (i == 0)
                {
                    toolStripMenuItem = new ToolStripMenuItem(global::iomf.ioma("AddAnalogTerminal"));
                }
                else
                {
                    toolStripMenuItem = new ToolStripMenuItem(global::iomf.ioma("AddDigitalTerminal"));
                }
                ToolStripMenuItem toolStripMenuItem2 = new ToolStripMenuItem(global::iomf.ioma("Input"));
                List<ToolStripMenuItem> list = new List<ToolStripMenuItem>(4);
                ToolStripMenuItem toolStripMenuItem3 = new ToolStripMenuItem(global::iomf.ioma("Output"));
                List<ToolStripMenuItem> list2 = new List<ToolStripMenuItem>(4);
                for (int j = 0; j < array.Length; j++)
                {
                    // The item's Tag must already be an iomky. Its iomb is set to iomkw.ioma here,
                    // while iommp sets iomkw.iomb on the same digital items for its replace menu.
                    iocbgn terminal = array2[array[j]];
                    ToolStripMenuItem toolStripMenuItem4 = array3[array[j]];
                    (toolStripMenuItem4.Tag as iomky).iomb = iomkw.ioma;
                    // Terminals whose ioce is not iocahb.iocez go under Input, grouped by iocf.
                    // The rest go under Output, grouped by iocg.
                    if (terminal.ioce != iocahb.iocez)
                    {
                        ioma(list, terminal.iocf).DropDownItems.Add(toolStripMenuItem4);
                    }
                    else
                    {
                        ioma(list2, terminal.iocg).DropDownItems.Add(toolStripMenuItem4);
                    }
                }
                // The Input and Output submenus, and the add menu itself, are attached only when
                // they end up non-empty.
                toolStripMenuItem2.DropDownItems.AddRange(list.ToArray());
                if (toolStripMenuItem2.DropDownItems.Count > 0)
                {
                    toolStripMenuItem.DropDownItems.Add(toolStripMenuItem2);
                }
                toolStripMenuItem3.DropDownItems.AddRange(list2.ToArray());
                if (toolStripMenuItem3.DropDownItems.Count > 0)
                {
                    toolStripMenuItem.DropDownItems.Add(toolStripMenuItem3);
                }
                if (toolStripMenuItem.DropDownItems.Count > 0)
                {
                    menu.Items.Add(toolStripMenuItem);
                }
            }
        }
        // For complex terminals, ecoMode picks both the item array and the table. Each chosen item
        // gets a new iomky for its table entry, and the entry's iocm flag sends it to the
        // configurable submenu rather than the complex one.
        if (terminals.iocc != null && terminals.iocc.Length != 0)
        {
            ToolStripMenuItem toolStripMenuItem5 = new ToolStripMenuItem(global::iomf.ioma("AddComplexTerminal"));
            ToolStripMenuItem toolStripMenuItem6 = new ToolStripMenuItem(global::iomf.ioma("AddConfigurableTerminal"));
            ToolStripMenuItem[] array4 = ecoMode ? items.iomap : items.iomao;
            iocbgn[] array5 = iocbgo.ioca(ecoMode);
            for (int k = 0; k < terminals.iocc.Length; k++)
            {
                int num = terminals.iocc[k];
                array4[num].Tag = new iomky(array5[num]);
                if (array5[num].iocm)
                {
                    toolStripMenuItem6.DropDownItems.Add(array4[num]);
                }
                else
                {
                    toolStripMenuItem5.DropDownItems.Add(array4[num]);
                }
            }
            if (toolStripMenuItem5.DropDownItems.Count > 0)
            {
                menu.Items.Add(toolStripMenuItem5);
            }
            if (toolStripMenuItem6.DropDownItems.Count > 0)
            {
                menu.Items.Add(toolStripMenuItem6);
            }
        }
    }

    /// <summary>
    /// A module that is not an iocbkb, or is read-only, gets no menu at all, not even base entries.
    /// The Shift state is passed to iopa, whose result is the terminal set offered. A separator
    /// follows only when terminal menus were added.
    /// </summary>
    public override void iopb(ContextMenuStrip menu)
    {
        iocbkb terminalModule = this.iomf as iocbkb;
        if (terminalModule == null)
        {
            return;
        }
        if (terminalModule.IsReadOnly)
        {
            return;
        }
        iocbgj terminals = terminalModule.iopa(Control.ModifierKeys == Keys.Shift);
        iommn.ioma(menu, terminals, terminalModule.EcoMode);
        if (menu.Items.Count > 0)
        {
            menu.Items.Add(new ToolStripSeparator());
        }
        base.iopb(menu);
    }

    public override Control iopc()
    {
        Control control = avj.iomt["WagoModuleControl"] as Control;
        if (control == null)
        {
            control = new WagoModuleControl();
            avj.iomt["WagoModuleControl"] = control;
        }
        return control;
    }
}
