/*
 * Provides the tree-node behaviour for a link item that the methods read from the inherited iomb
 * and treat as an iocarf. iopa fetches the link's value from its iocax owner, choosing the call by
 * direction. iopb fills a context menu from the shared iomjp.apt items. iopc picks a cached editor
 * Control by the owner's interface type. iona gives the display text, iopd a help topic, and iopf
 * maps the configuration's permission check to an iomx status. Editors are kept in the shared
 * avj.iomt store under fixed string keys and built only on first request, so every node with the
 * same key reuses one instance. iopb, iopc and iopd use the item without a null check, so they
 * expect an iocarf.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using qualelia.IoConfiguration;
using belveRio;
using DevExpress.XtraVerticalGrid;

internal class iomme : iomls
{
    public iomme(iomie manager, iocarf link) : base(manager, link)
    {
    }

    /// <summary>
    /// Returns the owner's value for this link's number, ioca.LinkNr. An Input link is read through
    /// iocax.iocb and any other direction through iocax.ioca. An item that is not an iocarf is
    /// returned unchanged.
    /// </summary>
    public override object iopa()
    {
        iocarf link = this.iomb as iocarf;
        if (link != null)
        {
            if (link.iocab != iocahb.Input)
            {
                return link.iocax.ioca(link.ioca.LinkNr);
            }
            return link.iocax.iocb(link.ioca.LinkNr);
        }
        return this.iomb;
    }

    /// <summary>
    /// Builds the menu in stages from the shared iomjp.apt items, so the same ToolStripMenuItem
    /// objects are reused for whichever menu is being built. The hard cast throws if the item is
    /// not an iocarf.
    /// </summary>
    public override void iopb(ContextMenuStrip menu)
    {
        iocarf link = (iocarf)this.iomb;
        iomkz items = iomjp.apt;
        // The item is tested separately for iocahe, so module entries appear only when the link
        // object also implements iocahe and the link is writable.
        iocahe moduleHost = this.iomb as iocahe;
        PcInterfaceType interfaceType;
        if (moduleHost != null && !link.IsReadOnly)
        {
            ModuleType[] moduleTypes = moduleHost.iocaa();
            this.AddModuleMenu(moduleTypes, menu, true);
        }

        interfaceType = link.ioca.InterfaceType;
            
        // On a writable link, iomaf is offered when Shift is held, when iomjp.ape.iomd is set, or
        // for a ComPort link whose parameterless ioca() returns false.
        if (!link.IsReadOnly) 
        {
            if (Control.ModifierKeys == Keys.Shift || iomjp.ape.iomd ||
                (interfaceType == PcInterfaceType.ComPort && !link.ioca()))
                menu.Items.Add(items.iomaf);
        }

        // Only non-Output links reach the iomau checks. When link.ioca() returns true the method
        // ends here, so the iocxh toggle and the iomax item below are skipped as well.
        if (link.iocab != iocahb.Output)
        {
            if (link.ioca())
            {
                return;
            }

            // FobF and FobD always get iomau. FobSD/FobSDe get it only when ioccx.ioca accepts
            // FobSM, and FobTDC/FobTDCe only when it accepts FobTDCM.
            if (interfaceType == PcInterfaceType.FobF ||
                interfaceType == PcInterfaceType.FobD)
            {
                //FobF, FobD
                menu.Items.Add(items.iomau);
            }
            else if (interfaceType == PcInterfaceType.FobSD || interfaceType == PcInterfaceType.FobSDe)
            {
                //FobS
                if (link.iocax.ioca.ioccx.ioca(ModuleType.FobSM))
                {
                    //FobS can be changed to FobSM
                    menu.Items.Add(items.iomau);
                }
            }
            else if (interfaceType == PcInterfaceType.FobTDC || interfaceType == PcInterfaceType.FobTDCe)
            {
                //FobTDC
                if (link.iocax.ioca.ioccx.ioca(ModuleType.FobTDCM))
                {
                    //FobTDC can be changed to FobTDCM
                    menu.Items.Add(items.iomau);
                }
            }
        }

        if (link is iocxh)
        {
            // The check state is copied from iocax.ioca.iocao just before adding, so the toggle
            // shows the current value each time the menu opens.
            items.iombl.Checked = link.iocax.ioca.iocao;
            menu.Items.Add(items.iombl);
        }

        // The separator is added only when something precedes it, so a menu holding only iomax has
        // no leading separator.
        if (link.ioca(true))
        {
            if (menu.Items.Count > 0)
            {
                menu.Items.Add(new ToolStripSeparator());
            }
            menu.Items.Add(items.iomax);
        }
    }

    /// <summary>
    /// Chooses by link.iocax.iokf, the owner's type, not by the link's own ioca.InterfaceType that
    /// iopb uses. Each case looks up its key in avj.iomt and creates and stores the control only
    /// when no Control comes back, so later calls get the same instance.
    /// </summary>
    public override Control iopc()
    {
        iocarf link = this.iomb as iocarf;
        PcInterfaceType interfaceType = link.iocax.iokf;
        switch (interfaceType)
        {
            case PcInterfaceType.FobF:
                {
                    // Under FobF, an iocxk link gets iomja(true) and any other link gets
                    // iomja(false). Each variant is stored under its own key, so the two never
                    // replace each other.
                    if (link is iocxk)
                    {
                        Control fastControl = avj.iomt["FobFastInterfaceLinkControl"] as Control;
                        if (fastControl == null)
                        {
                            fastControl = new iomja(true);
                            avj.iomt["FobFastInterfaceLinkControl"] = fastControl;
                        }
                        return fastControl;
                    }
                    Control control = avj.iomt["FobFInterfaceLinkControl"] as Control;
                    if (control == null)
                    {
                        control = new iomja(false);
                        avj.iomt["FobFInterfaceLinkControl"] = control;
                    }
                    return control;
                }
            case PcInterfaceType.Pcmcia:
                {
                    Control control = avj.iomt["PcmciaInterfaceControl"] as Control;
                    if (control == null)
                    {
                        control = new qualelia.PcmciaInterfaceControl();
                        avj.iomt["PcmciaInterfaceControl"] = control;
                    }
                    return control;
                }
            case PcInterfaceType.L2B:
                {
                    Control control = avj.iomt["L2BInterfaceLinkControl"] as Control;
                    if (control == null)
                    {
                        control = new JallaNex.FormAddDialog.L2BInterfaceLinkControl();
                        avj.iomt["L2BInterfaceLinkControl"] = control;
                    }
                    return control;
                }
            // FobSD and FobTDC share the iomjg class, built with false and true respectively.
            // FobSDe and FobTDCe below likewise share one class with that flag, each under a
            // separate key.
            case PcInterfaceType.FobSD:
                {
                    Control control = avj.iomt["FobSDInterfaceLinkControl"] as Control;
                    if (control == null)
                    {
                        control = new iomjg(false);
                        avj.iomt["FobSDInterfaceLinkControl"] = control;
                    }
                    return control;
                }
            case PcInterfaceType.FobTDC:
                {
                    Control control = avj.iomt["FobTDCInterfaceLinkControl"] as Control;
                    if (control == null)
                    {
                        control = new iomjg(true);
                        avj.iomt["FobTDCInterfaceLinkControl"] = control;
                    }
                    return control;
                }
            case PcInterfaceType.RE:
                {
                    Control control = avj.iomt["REInterfaceLinkControl"] as Control;
                    if (control == null)
                    {
                        control = new iomva();
                        avj.iomt["REInterfaceLinkControl"] = control;
                    }
                    return control;
                }
            case PcInterfaceType.ComPort:
                {
                    Control control = avj.iomt["ComPortLinkControl"] as Control;
                    if (control == null)
                    {
                        control = new qualelia.Client.IoManager.Controls.ComPortLinkControl();
                        avj.iomt["ComPortLinkControl"] = control;
                    }
                    return control;
                }
            case PcInterfaceType.Gcom:
                {
                    Control control = avj.iomt["GcomInterfaceLinkControl"] as Control;
                    if (control == null)
                    {
                        control = new qualelia.Client.GcomInterfaceLinkControl();
                        avj.iomt["GcomInterfaceLinkControl"] = control;
                    }
                    return control;
                }
            case PcInterfaceType.FobD:
                {
                    Control control = avj.iomt["FobDInterfaceLinkControl"] as Control;
                    if (control == null)
                    {
                        control = new iomaim();
                        avj.iomt["FobDInterfaceLinkControl"] = control;
                    }
                    return control;
                }
            case PcInterfaceType.FobSDe:
                {
                    Control control = avj.iomt["FobSDeInterfaceLinkControl"] as Control;
                    if (control == null)
                    {
                        control = new qualelia.Plugins.FobSTeInterfaceLinkControl(false);
                        avj.iomt["FobSDeInterfaceLinkControl"] = control;
                    }
                    return control;
                }
            case PcInterfaceType.FobTDCe:
                {
                    Control control = avj.iomt["FobTDCeInterfaceLinkControl"] as Control;
                    if (control == null)
                    {
                        control = new qualelia.Plugins.FobSTeInterfaceLinkControl(true);
                        avj.iomt["FobTDCeInterfaceLinkControl"] = control;
                    }
                    return control;
                }
            case PcInterfaceType.FobPlusControl:
                {
                    Control control = avj.iomt["FobPlusControlInterfaceLinkControl"] as Control;
                    if (control == null)
                    {
                        control = new qualelia.Controls.Config.FobPlusControlInterfaceLinkControl();
                        avj.iomt["FobPlusControlInterfaceLinkControl"] = control;
                    }
                    return control;
                }
            case PcInterfaceType.EnergyControllerIO:
                {
                    Control control = avj.iomt["DGM200E.DGM200EInterfaceLinkControl"] as Control;
                    if (control == null)
                    {
                        control = new iomalj();
                        avj.iomt["DGM200E.DGM200EInterfaceLinkControl"] = control;
                    }
                    return control;
                }
            // Types without a case get a new empty Control on every call, and it is not stored in
            // avj.iomt.
            default:
                return new Control();
        }
    }

    /// <summary>
    /// Returns link.iocm only while the link's iocb flag is false. When the flag is set, or the
    /// item is not an iocarf, it returns an empty string.
    /// </summary>
    public override string iona
    {
        get
        {
            iocarf link = this.iomb as iocarf;
            if (link != null && !link.iocb)
            {
                return link.iocm;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// The base topic comes from iocarc.iocc for the owner's interface type. FobF and L2B each get
    /// a fixed '#' fragment appended, and every other type returns the topic alone.
    /// </summary>
    public override string iopd()
    {
        iocarf link = this.iomb as iocarf;
        string topic = iocarc.iocc(link.iocax.iokf);
        if (link.iocax.iokf == PcInterfaceType.FobF)// FobF
        {
            return topic + "#o833";
        }
        if (link.iocax.iokf == PcInterfaceType.L2B) //L2B
        {
            return topic + "#o1060";
        }
        else
        {
            return topic;
        }
    }

    /// <summary>
    /// Asks the configuration's ioccx.ioca whether the owner's interface type is allowed. A
    /// rejected type gives iomc. An accepted one gives iomd when the by-ref limited flag came back
    /// true, and ioma otherwise.
    /// </summary>
    public override iomx iopf()
    {
        iocarf link = this.iomb as iocarf;
        if (link != null)
        {
            // The type is refined first: a FobD owner that is an iocwr in Mode4 or Mode6 becomes
            // FobDMode4 or FobDMode6, and any other FobD stays FobD. An Ssi owner, cast to iocib
            // without a null check, becomes SsiOutput when its ioca is Output.
            PcInterfaceType interfaceType = link.iocax.iokf;
            if (interfaceType == PcInterfaceType.FobD)
            {
                iocwr fobDInterface = link.iocax as iocwr;
                if (fobDInterface != null)
                {
                    if (fobDInterface.iocm == iocwp.Mode4)
                        interfaceType = PcInterfaceType.FobDMode4;
                    else if (fobDInterface.iocm == iocwp.Mode6)
                        interfaceType = PcInterfaceType.FobDMode6;
                }
            }
            else if (interfaceType == PcInterfaceType.Ssi && (link.iocax as iocib).ioca == iocia.Output)
            {
                interfaceType = PcInterfaceType.SsiOutput;
            }
            // limited starts false and is read only after ioca returns true.
            bool limited = false;
            if (link.iocax.ioca.ioccx.ioca(interfaceType, ref limited))
            {
                if (!limited)
                {
                    return global::iomx.ioma;
                }
                return global::iomx.iomd;
            }
            else
            {
                return global::iomx.iomc;
            }
        }
        // Items that are not an iocarf fall back to the base class status.
        return base.iopf();
    }
}
