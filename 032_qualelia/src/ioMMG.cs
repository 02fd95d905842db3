/*
 * Provides the tree-node behaviour for a module slot. The constructor stores the slot's module
 * (slot.ioca) in iomf and an optional control type in iome. The methods then use iomf for edit
 * permission, menu entries, editor choice, display text, help topic and status. Subclasses
 * override iopc to choose other editors, and iopb calls the virtual hooks ioph and iopg so
 * subclasses can add entries. Editors are cached in the shared avj.iomt store by string key, one
 * instance per key.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;
using qualelia.Client;
using DevExpress.XtraVerticalGrid;

internal class iommg : iomls
{
    /// <summary>
    /// When set, iopc creates this type and caches it under its FullName, bypassing the module-type
    /// choice.
    /// </summary>
    protected Type iome;

    public iocalv iomf;

    public iommg(iomie manager, iocals slot, Type controlType = null) : base(manager, slot)
    {
        this.iomf = slot.ioca;
        this.iome = controlType;
    }

    public override object iomx
    {
        get
        {
            return this.iomf;
        }
    }

    /// <summary>
    /// False when there is no module, when it is Locked, or when its ioct flag is set.
    /// </summary>
    public override bool iomz
    {
        get
        {
            if (this.iomf == null || this.iomf.Locked || this.iomf.ioct)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// For a slot item, asks the module's ioce for that slot's value. Any other item is returned as
    /// is.
    /// </summary>
    public override object iopa()
    {
        iocals slot = this.iomb as iocals;
        if (slot != null)
        {
            return this.iomf.ioce(slot);
        }
        return this.iomb;
    }

    /// <summary>
    /// Entries are added in this order: module types from iomy when it is an iocahe, then ioph's
    /// entries unless ioct is set, then iopg's, then iomas and iomaw. Last comes iomaf, unless the
    /// module is an iocali with iojk set. Nothing is added without a module or for a read-only one.
    /// </summary>
    public override void iopb(ContextMenuStrip menu)
    {
        if (this.iomf == null || this.iomf.IsReadOnly)
        {
            return;
        }
        iomkz items = iomjp.apt;
        iocahe moduleHost = this.iomy as iocahe;
        if (moduleHost != null)
        {
            ModuleType[] moduleTypes = moduleHost.iocaa();
            this.AddModuleMenu(moduleTypes, menu, true);
        }
        if (!this.iomf.ioct)
        {
            this.ioph(menu);
        }
        this.iopg(menu);
        if (!this.iomf.ioct)
        {
            menu.Items.Add(items.iomas);
            menu.Items.Add(items.iomaw);
            if (!this.iomf.IsReadOnly)
            {
                if (!(this.iomf is iocali) || !(this.iomf as iocali).iojk)
                {
                    menu.Items.Add(items.iomaf);
                }
            }
        }
    }

    /// <summary>
    /// Empty hook that subclasses may fill. Unlike ioph, it runs even when ioct is set.
    /// </summary>
    protected virtual void iopg(ContextMenuStrip menu)
    {
    }

    protected virtual void ioph(ContextMenuStrip menu)
    {
        if (this.iomf.IsReadOnly)
        {
            return;
        }
        // The item is passed with 'as', so a non-slot item reaches iocao as null.
        ModuleType[] moduleTypes = this.iomf.iocc.iocao(this.iomb as iocals);
        this.AddModuleMenu(moduleTypes, menu, false);
    }

    /// <summary>
    /// Decision order: the fixed iome type if given, then a placeholder for iojn None, then the SM
    /// control when any link is Free, and the generic iomjl editor otherwise.
    /// </summary>
    public override Control iopc()
    {
        Control typedControl;
        if (this.iome != null)
        {
            typedControl = (avj.iomt[this.iome.FullName] as Control);
            if (typedControl == null)
            {
                typedControl = (Activator.CreateInstance(this.iome) as Control);
                avj.iomt[this.iome.FullName] = typedControl;
            }
            return typedControl;
        }
        // Modules with iojn None get a placeholder: iocaif modules share one key and the rest
        // share another. An iocyo or iocgr whose ioca() returns true gets null, so callers must
        // accept a null editor.
        if (this.iomf.iojn == ModuleType.None)
        {
            Control dummyControl = null;
            if (this.iomf is iocaif)
            {
                dummyControl = (avj.iomt["DummyL2BModuleControl"] as Control);
                if (dummyControl == null)
                {
                    dummyControl = new iomiu();
                    avj.iomt["DummyL2BModuleControl"] = dummyControl;
                }
            }
            else
            {
                iocyo firstModule = this.iomf as iocyo;
                if (firstModule != null && firstModule.ioca())
                {
                    return null;
                }
                iocgr secondModule = this.iomf as iocgr;
                if (secondModule != null && secondModule.ioca())
                {
                    return null;
                }
                dummyControl = (avj.iomt["DummyModuleControl"] as Control);
                if (dummyControl == null)
                {
                    dummyControl = new jallaNex.DummyModuleControl();
                    avj.iomt["DummyModuleControl"] = dummyControl;
                }
            }
            return dummyControl;
        }
        // The loop stops at the first iocyb in Free mode. For example, with three links where only
        // index 1 is a Free iocyb, it breaks at i = 1 and the SMModuleControl is returned.
        bool hasFreeLink = false;
        for (int i = 0; i < this.iomf.Links.Length; i++)
        {
            iocyb fobLink = this.iomf.Links[i] as iocyb;
            if (fobLink != null && fobLink.ioca == FobLinkModeEnum.Free)
            {
                hasFreeLink = true;
                break;
            }
        }
        if (hasFreeLink)
        {
            typedControl = (avj.iomt["SMModuleControl"] as Control);
            if (typedControl == null)
            {
                typedControl = new SMModuleControl();
                avj.iomt["SMModuleControl"] = typedControl;
            }
            return typedControl;
        }
        Control genericControl = avj.iomt["GenericModuleControl"] as Control;
        if (genericControl == null)
        {
            genericControl = new iomjl();
            avj.iomt["GenericModuleControl"] = genericControl;
        }
        return genericControl;
    }

    /// <summary>
    /// Prefers the module's iocm while its iocd flag is false, then the slot's iocg while the
    /// slot's iocf flag is false, and otherwise returns an empty string.
    /// </summary>
    public override string iona
    {
        get
        {
            if (this.iomf != null && !this.iomf.iocd)
            {
                return this.iomf.iocm;
            }
            iocals slot = this.iomb as iocals;
            if (slot != null && !slot.iocf)
            {
                return slot.iocg;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// The help topic is looked up by module type, so iomf must not be null here.
    /// </summary>
    public override string iopd()
    {
        return iocalf.iocc(this.iomf.iojn);
    }

    /// <summary>
    /// The first matching check wins: an iocbr module or one with ioce false gives iome, and no
    /// iocc gives ioma. A type rejected by ioccx.ioca gives iomc, a read-only module gives iomb, a
    /// limited one gives iomd, and anything else gives ioma. So a read-only module of a rejected
    /// type reports iomc, not iomb.
    /// </summary>
    public override iomx iopf()
    {
        if (this.iomf is iocbr || !this.iomf.ioce)
        {
            return global::iomx.iome;
        }
        if (this.iomf.iocc == null)
        {
            return global::iomx.ioma;
        }
        bool limited = false;
        if (!this.iomf.iocc.ioccx.ioca(this.iomf.iojn, ref limited))
        {
            return global::iomx.iomc;
        }
        if (this.iomf.IsReadOnly)
        {
            return global::iomx.iomb;
        }
        if (limited)
        {
            return global::iomx.iomd;
        }
        return global::iomx.ioma;
    }
}
