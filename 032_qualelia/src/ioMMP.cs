/*
 * Provides a node for an iocbgp terminal. iomx returns terminal.ioca, which the inherited menu,
 * help and status code treat as an iocalv module. iona shows the terminal's text, and iopc picks
 * one of two cached editors by module type. Its own iopb offers compatible digital replacements
 * before the base entries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;
using DevExpress.XtraVerticalGrid;

internal class iommp : iommo
{
    public iommp(iomie manager, iocbgp terminal, iocahb direction) : base(manager, terminal)
    {
        // Writes the direction onto the terminal object itself, so it is visible to every holder
        // of that terminal, not only this node.
        terminal.iocl = direction;
    }

    public iocbgp ioma
    {
        get
        {
            return this.iomb as iocbgp;
        }
    }

    public override object iomx
    {
        get
        {
            iocbgp terminal = this.iomb as iocbgp;
            if (terminal != null)
            {
                return terminal.ioca;
            }
            return null;
        }
    }

    public override string iona
    {
        get
        {
            iocbgp terminal = this.iomb as iocbgp;
            if (terminal != null)
            {
                // Each semicolon becomes a line break, so "a;b" displays on two lines.
                return terminal.iocg.iocd.Replace(';', '\n');
            }
            return string.Empty;
        }
    }

    public override bool iomz
    {
        get
        {
            iocalv module = this.iomx as iocalv;
            if (module != null && module.IsReadOnly)
            {
                return false;
            }
            return true;
        }
    }

    public override Control iopc()
    {
        Control control;
        // iocagx.iocfe on the module type decides between the iomtf editor and the shared module
        // control. Each is cached under its own key.
        if (iocagx.iocfe((this.iomx as iocalv).iojn))
        {
            control = (avj.iomt["WagoFlexModuleControl"] as Control);
            if (control == null)
            {
                control = new iomtf();
                avj.iomt["WagoFlexModuleControl"] = control;
            }
        }
        else
        {
            control = (avj.iomt["WagoModuleControl"] as Control);
            if (control == null)
            {
                control = new WagoModuleControl();
                avj.iomt["WagoModuleControl"] = control;
            }
        }
        return control;
    }

    /// <summary>
    /// Read-only modules get no entries at all, not even base ones. Only Digital terminals get the
    /// replace submenu. Its indices come from iocbgo.ioca for the terminal's iocg and select items
    /// from the shared digital array, whose iomky Tag is set to iomkw.iomb here.
    /// </summary>
    public override void iopb(ContextMenuStrip menu)
    {
        iocalv module = this.iomx as iocalv;
        if (module != null && module.IsReadOnly)
        {
            return;
        }
        iocbgp terminal = this.iomb as iocbgp;
        if (terminal != null && terminal.iocg.ioca == iocbgg.Digital)
        {
            List<int> list = iocbgo.ioca(terminal.iocg);
            if (list.Count > 0)
            {
                ToolStripMenuItem[] digitalItems = iomjp.apt.ioman;
                ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(iomf.ioma("ReplaceWithCompatibleTerminal"));
                menu.Items.Add(toolStripMenuItem);
                foreach (int num in list)
                {
                    ToolStripMenuItem toolStripMenuItem2 = digitalItems[num];
                    (toolStripMenuItem2.Tag as iomky).iomb = iomkw.iomb;
                    toolStripMenuItem.DropDownItems.Add(toolStripMenuItem2);
                }
            }
        }
        base.iopb(menu);
    }
}
