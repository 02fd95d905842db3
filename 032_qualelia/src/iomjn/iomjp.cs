/*
 * Edits an IO configuration shown in the tree control apc and held in apr: it adds modules and PC
 * interfaces, replaces a module with another type, deletes the selected item after a confirmation,
 * creates groups, adds and changes fieldbus equipment, adds filled profile modules and moves
 * requests up or down. Almost every change is made in the model first. The tree is then rebuilt
 * with iombx, iomap or iomcj, and the new node is looked up again (iomcf, iomcc, iomcb), because
 * rebuilt nodes are new objects. Module edits end with IoConfig.ioci(false). The fields apl, aqg
 * and aqb are mode and one-shot flags that these methods read or set around other calls.
 */
using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Text;

using View.qualeliaGraphManager;

using qualelia;
using qualelia.Controls;
using qualelia.Utility;
using qualelia.Plugins;
using qualelia.Data;
using qualelia.Client;
using qualelia.Client.IoManager;
using qualelia.Processing;
using qualelia.Processing.XPactUco;
using qualelia.Proc.MD;
using qualelia.IoConfiguration;
using qualelia.IO.DB;
using cytaRio.Shared.Gui.Controls;
using qualeliaRemoteIoLib;

using DevExpress.XtraEditors;
using System.ComponentModel;

    public partial class iomjp : System.Windows.Forms.Form, iomie, iocamf, iocame, IEditPreprocessors
    {
        /// <summary>
        /// Creates a module of type mt and attaches it to the link holder in nSel's tag. Any links
        /// it has left unattached are handed to other holders in apr.iocd. A link matching the
        /// current direction is then selected. A missing tag, a missing holder, or a null result
        /// from apr.iocab stops it before anything changes.
        /// </summary>
        private void iomef(ModuleType mt, Crownwood.DotNetMagic.Controls.Node nSel, string name)
        {
            
            iomls iltag = nSel.Tag as iomls;
            if (iltag == null)
                return;
            iocahe ioc = iltag.iomy as iocahe;
            if (ioc == null)
                return;

            iocalv mod = apr.iocab(mt);
            if (mod == null)
                return;

            // An empty or null name keeps the default, and so does any type for which iocava.ioca
            // reports true.
            if (name != null && name != "" && !iocava.ioca(mod.iojn))
                mod.Name = name;

            iocall pulseout = mod as iocall;
            if (pulseout != null)
                pulseout.ioccl();   //update unit based on x-axis of other modules

            bool bLinked = false;
            int n;
            // The loop stops at the first link that ioc accepts, so n ends one past that link. For
            // example, with three links where the second is accepted, n is 2 and mod.Links[n - 1]
            // is Links[1]. If none is accepted, n equals Links.Length and n - 1 points at the last
            // link.
            for (n = 0; n < mod.Links.Length && !bLinked; n++)
                bLinked = ioc.iocac(mod.Links[n]);

            apr.iocz(mod);

            if (mod is iocsn)
                apr.iocaq = true;

            //find root
            Crownwood.DotNetMagic.Controls.Node nRes = nSel;
            // The whole top-level branch is rebuilt, because the new module can change nodes above
            // nSel.
            while (nRes.Parent != null)
                nRes = nRes.Parent;

            //refresh
            iombx(nRes, false, false);

            // Output is preferred when apl equals iomjp.cp.iome, otherwise Input. This choice
            // drives which link gets selected below.
            iocahb ltSel = apl == iomjp.cp.iome ? iocahb.Output : iocahb.Input;
            iocals tobeSelected = mod.Links[n - 1];
            // iocahh modules keep their other links unattached. For the rest, each free link (ioch
            // null) goes to the first holder whose iocab accepts it.
            if (mod.Links.Length > 1 && !(mod is iocahh))
            {
                // dummy only satisfies the ref parameter of iocab; the text it receives is
                // ignored.
                string dummy = "";
                for (int i = 0; i < mod.Links.Length; i++)
                {
                    iocals ill = mod.Links[i];
                    if (ill != tobeSelected && ill.ioch == null)
                    {
                        foreach (iocarg module in apr.iocd)
                        {
                            if (module.iocab(ill, ref dummy))
                            {
                                module.iocac(ill);
                                //refresh tree
                                Crownwood.DotNetMagic.Controls.Node nr = iomca(apc.Nodes, module);
                                // If the holder has no node in the tree, this link stays attached
                                // but its branch is not refreshed.
                                if (nr == null)
                                    break;
                                iombx(nr, false, false);
                                break;
                            }
                        }
                    }
                }
            }
            // The selection is chosen again: the accepted link wins if its direction matches,
            // otherwise the first link with the matching direction and iock set.
            tobeSelected = null;
            if (mod.Links[n - 1].iocc == ltSel)
                tobeSelected = mod.Links[n - 1];
            else
            {
                for (int i = 0; i < mod.Links.Length; i++)
                {
                    if (mod.Links[i].iocc == ltSel && mod.Links[i].iock)
                    {
                        tobeSelected = mod.Links[i];
                        break;
                    }
                }
            }
            apc.SelectedNode = iomcf(tobeSelected);
            // When no node exists for the chosen link, the fallback is the first child module of
            // an iocaoz, asked for its link in direction ltSel at index 0.
            if (apc.SelectedNode == null)
            {
                iocaoz bn = tobeSelected?.ioca as iocaoz;
                if (bn != null && bn.iodr.Count > 0)
                {
                    tobeSelected = bn.iodr[0].iocc(ltSel, 0);
                    if (tobeSelected != null)
                        apc.SelectedNode = iomcf(tobeSelected);
                }
            }

            if (mod is ioccj)
                ioccf.ioca(apr);

            IoConfig.ioci(false);
        }

        /// <summary>
        /// Builds the next name by adding one to a trailing decimal number, or by appending "2"
        /// when there is none. Examples: "Input9" gives "Input10"; "Ch007" gives "Ch8" because
        /// parsing drops leading zeros; "Module" and "" give "Module2" and "2". A digit run too
        /// long for uint fails TryParse and also gets "2" appended.
        /// </summary>
        public static string iomeg(string str)
        {
            int nNumberStart = -1;
            int n;
            // Scans from the end; nNumberStart stays on the first digit of the trailing run and is
            // -1 if the last character is not a digit.
            for (n = str.Length - 1; n >= 0; n--)
            {
                if (!char.IsDigit(str[n]))
                    break;
                nNumberStart = n;
            }

            uint un32;
            if (nNumberStart >= 0 && uint.TryParse(str.Substring(nNumberStart, str.Length - nNumberStart), out un32))
            {
                un32 += 1;      //increase
                return str.Remove(nNumberStart) + un32.ToString();
            }

            return str + "2";
        }

        /// <summary>
        /// Replaces the module of the selected connection with type mt. It picks one of three
        /// paths: split into several modules, convert an FPGA DPMS block while keeping its child
        /// modules, or a plain replacement that copies settings through iomei. Afterwards the tree
        /// is rebuilt and the resulting link is selected.
        /// </summary>
        private void iomeh(ModuleType mt)
        {
            iomls iltag = apc.SelectedNode.Tag as iomls;
            if (iltag == null)
                return;
            iocals ill = iltag.ioma as iocals;
            if (ill == null)
                return;

            iomfv();

            bool bConverted = false;
            int nRemainder = (int) ill.ioca.iojn;
            // The split path is used only when the current type's numeric value is 2, 3 or 4, and
            // only if mt has a lower value or is ChargeAmplifier.
            if (nRemainder > 1 && nRemainder < 5 && (nRemainder > (int)mt || mt == ModuleType.ChargeAmplifier))
            {
                ill = iomej(ill, mt);
                bConverted = true;
            }

            if (!bConverted && ill.ioca.iojn == ModuleType.FPGADPMSDecimationBlock)
            {
                if (mt == ModuleType.DpmsQDCModule || mt == ModuleType.DpmsPMTModule)
                {
                    ill = iomel(ill, mt);
                    bConverted = true;
                }
            }  
            
            if (!bConverted)
            {
                // apr.iocan can return null, in which case no settings are copied and nothing is
                // reselected.
                iocals inew = ill;
                ill = apr.iocan(inew, mt, false);
                if (ill != null)
                    iomei(inew, ill);
            }

            if (ill != null)
            {
                // The tree is rebuilt before iomcf, so the lookup finds the node for the new link.
                iomap();
                Crownwood.DotNetMagic.Controls.Node nr = iomcf(ill);
                if (nr != null)
                    apc.SelectedNode = nr;
            }

            IoConfig.ioci(false);
        }

        /// <summary>
        /// Copies settings from the replaced link to its replacement. The cases are checked in
        /// order and the first two return. Both links being 16-channel analog boards copies
        /// addresses, iogt and BitNr. An 8-channel AO pair copies PortNr and ioca. Otherwise iocyd
        /// inputs get a default range.
        /// </summary>
        private void iomei(iocals ilOld, iocals ilNew)
        {
            if (ilOld.iocd == ModuleType.Analog16ch400v || ilOld.iocd == ModuleType.FPGA_Analog16ch400v)       //assume same board type
            {
                if (ilNew.iocd == ModuleType.Analog16ch400v || ilNew.iocd == ModuleType.FPGA_Analog16ch400v)
                {
                    iocbay[] bafOld = ilOld.iocag as iocbay[];
                    iocbay[] bafNew = ilNew.iocag as iocbay[];

                    // preserve scale;
                    if (bafOld != null && bafNew != null)
                    {
                        // Entries are matched by position, running over the new array's length and
                        // reading the old array at the same index.
                        for (int i = 0; i < bafNew.Length; ++i)
                        {
                            ((iocbau)bafNew[i]).Address = ((iocbau)bafOld[i]).Address; // preserve fieldbus address for advanced hw configs
                            ((iocbao)bafNew[i]).iogt = ((iocbao)bafOld[i]).iogt;
                        }
                    }
                        
                    iocbbc[] dafOld = ilOld.iocah as iocbbc[];
                    iocbbc[] dafNew = ilNew.iocah as iocbbc[];
                    if (dafOld != null && dafNew != null)
                    {
                        for (int i = 0; i < dafNew.Length; ++i)
                        {
                            ((iocbav)dafNew[i]).Address = ((iocbav)dafOld[i]).Address; // preserve fieldbus address for advanced hw configs
                            ((iocbav)dafNew[i]).BitNr = ((iocbav)dafOld[i]).BitNr;
                        }
                    }

                    return;
                }
            }
            // Reached for any link pair the analog case did not return on, including an analog old
            // link whose new link is of another type.
            if (ilOld.iocd == ModuleType.FPGAAO8ChModule || ilOld.iocd == ModuleType.FPGAAO8ChModuleECAT)
            {
                iocaam aoOld = ilOld.ioca as iocaam;
                iocaam aoNew = ilNew.ioca as iocaam;
                if (aoOld == null || aoNew == null)
                    return;

                aoNew.PortNr = aoOld.PortNr;
                aoNew.ioca = aoOld.ioca;
                return;
            }

            // set better defaults for old charge amplifier inputs
            if (ilOld.ioca is iocyd && ilNew.ioca is iocyd)
            {
                iocyd aiNew = ilNew.ioca as iocyd;
                // The range is reset rather than copied: ±20 for ChargeAmplifier and ±10 for every
                // other iocyd type.
                if (aiNew.iojn == ModuleType.ChargeAmplifier)
                {
                    aiNew.RangeMin = -20;
                    aiNew.RangeMax = 20;
                }
                else
                {
                    aiNew.RangeMin = -10;
                    aiNew.RangeMax = 10;
                }
            }
        }

        /// <summary>
        /// Splits one module into the number of new modules of type mt chosen in ModuleSplitForm.
        /// Each new module gets its slice of the old channel settings and a consecutive hardware
        /// offset and module number. Cancel returns null before anything is removed. Otherwise it
        /// returns the first new module's first link.
        /// </summary>
        private iocals iomej(iocals ill, ModuleType mt)
        {
            ModuleSplitForm dlg = new ModuleSplitForm(ill.ioca.iojn, mt);

            DialogResult dr = dlg.ShowDialog(this);
            // Nr is read before Dispose so the chosen count survives the dialog.
            int res = dlg.Nr;
            dlg.Dispose();
            if (dr != DialogResult.OK)
                return null;

            // convert
            iocalv mOld = ill.ioca;
            // The old channel arrays, module number, offset and holder are captured before
            // apr.iocaa removes the old module.
            iocbap[] iaoOld = mOld.iocj((iocahb)1, true);
            iocbao[] ioaOld = mOld.iocl((iocahb)1, true);
            int nModuleNr = mOld.ModuleNr;
            int nHwOffs = ill.iocj.Position;
            iocarf ac = ill.ioch;
            apr.iocaa(mOld);
            // The name counts as custom only if it differs from the type default from iocalf.ioca.
            // Only then are new modules named after it.
            bool bCustomName = mOld.Name != iocalf.ioca(mOld.iojn);       //was the name changed, or leave default name?

            iocals ret = null;
            for (int m = 0; m < res; m++)
            {
                iocalv mNew = apr.iocab(mt);

                // keep old name
                if (bCustomName)
                    mNew.Name = (m == 0 || mOld.Name == "") ? mOld.Name : string.Format("{0} ({1})", mOld.Name, m);

                // copy settings
                iocbap[] iaoNew = mNew.iocj((iocahb)1, true);
                iocbao[] ioaNew = mNew.iocl((iocahb)1, true);
                int nIn = iaoNew.Length;

                // New module m takes old entries m*nIn to m*nIn+nIn-1. For example, with nIn = 8
                // and m = 2 that is old entries 16 to 23.
                for (int n = 0; n < nIn; n++)
                {
                    ((iocbao)iaoNew[n]).Name = ((iocbao)iaoOld[m * nIn + n]).Name;
                    ((iocbao)iaoNew[n]).Unit = ((iocbao)iaoOld[m * nIn + n]).Unit;
                    ((iocbao)iaoNew[n]).Active = ((iocbao)iaoOld[m * nIn + n]).Active;
                    iaoNew[n].ScaleGain = iaoOld[m * nIn + n].ScaleGain;
                    iaoNew[n].ScaleOffset = iaoOld[m * nIn + n].ScaleOffset;
                    ioaNew[n].Name = ioaOld[m * nIn + n].Name;
                    ioaNew[n].Active = ioaOld[m * nIn + n].Active;
                }

                // move it the requested amount of bytes
                ac.iocac(mNew.Links[0], nHwOffs);
                // The offset advances by nIn/8 per module. So 8 channels starting at 4 place the
                // modules at 4, 5 and 6, while fewer than 8 channels advance it by 0 through
                // integer division.
                nHwOffs += nIn / 8;

                if (ret == null)
                    ret = mNew.Links[0];

                apr.iocz(mNew);
                // The number is set after apr.iocz and increments, so the modules get consecutive
                // numbers starting at the old one.
                mNew.ModuleNr = nModuleNr++;
            }

            return ret;
        }

        /// <summary>
        /// Replaces an FPGA element with its DPMS counterpart and attaches the result to modwrap.
        /// Clock counter, delay timer and event trigger map to their DPMS types, and every other
        /// type maps to DpmsInputs.
        /// </summary>
        private void iomek(iomrc modwrap, iocalv mElemMain)
        {
            ModuleType mtDpms;
            switch (mElemMain.iojn)
            {
                case ModuleType.FPGAClockCounter:
                    mtDpms = ModuleType.DpmsClockCount;
                    break;
                case ModuleType.FPGADelayTimer:
                    mtDpms = ModuleType.DpmsDelayTimer;
                    break;
                case ModuleType.FPGAEvtTrigger:
                    mtDpms = ModuleType.DpmsEventTrigger;
                    break;
                default:
                    mtDpms = ModuleType.DpmsInputs;
                    break;
            }

            // The state from mElemMain.ioca() is read before replacement, so a true result enables
            // the new module.
            bool bSelected = mElemMain.ioca();
            iocals ill = apr.iocan(mElemMain.Links[0], mtDpms, true);
            if (ill == null)
                return;
            modwrap.iocac(ill);
            if (bSelected)
                ill.ioca.Enabled = true;

            iomap();
            Crownwood.DotNetMagic.Controls.Node nr = iomcf(ill);
            if (nr != null)
                apc.SelectedNode = nr;
        }

        /// <summary>
        /// Converts the FPGA block of ill to type mt and re-adds its child DPMS modules to the new
        /// block. It returns ill unchanged when the old module is not an iocsd or the new one is
        /// not an iocry.
        /// </summary>
        private iocals iomel(iocals ill, ModuleType mt)
        {
            iocsd fpga = ill.ioca as iocsd;
            if (fpga == null)
                return ill;

            // The children are copied to an array before conversion, so the loop reads the list as
            // it was before apr.iocan ran.
            iocalv[] ooOldDpms = fpga.iodr.ToArray();

            // convert
            iocals illnew = apr.iocan(ill, mt, true);

            iocry fpganew = illnew?.ioca as iocry;
            if (fpganew == null)
                return ill;

            //re-add dpms modules
            foreach (iocalv mOld in ooOldDpms)
            {
                if (mOld.iojn == ModuleType.DpmsSnifferModule || mOld.iojn == ModuleType.DpmsSnifferModuleNew)
                {
                    // handle splitting sniffer
                    System.Collections.Generic.List<iocalv> lmsOut = fpganew.ioca(mOld as iocsh);
                    // A sniffer can come back as several modules. The user is then warned with
                    // each resulting display name on its own tab-indented line.
                    if (lmsOut.Count > 1)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (iocalv ml in lmsOut)
                            sb.AppendFormat("\t{0}\r\n", ml.DisplayName);
                        MessageBox.Show(this, global::iomf.ioma(("DpmsSnifferModuleSplitInto"), mOld.DisplayName, sb.ToString()), global::iomf.ioma("replaceModule"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                    fpganew.iocci(mOld);
            }

            return illnew;
        }

        /// <summary>
        /// Adds a PC interface of kind pciv with the first free interface number, configures it
        /// from the clicked menu item tsmi, then rebuilds the tree and passes it to iomcs.
        /// </summary>
        private void iomem(PcInterfaceType pciv, ToolStripMenuItem tsmi)
        {
            PhysId pid = iocbbk.ioca(pciv, 0);
            // Only the stored type is remapped: iust and iusx become HD, and iue becomes DA. The
            // branches below still test the original pciv.
            if (pciv == PcInterfaceType.iust || pciv == PcInterfaceType.iusx)
                pid.InterfaceType = PcInterfaceType.HD;
            else if (pciv == PcInterfaceType.iue)
                pid.InterfaceType = PcInterfaceType.DA;

            // Counts up from 0 past every number already in use. For example, with interfaces 0
            // and 1 present, the new one gets 2.
            while (apr.iocf(pid) != null)
                pid.InterfaceNr++;

            iocarg pc = apr.iocad(pid);

            if (pciv == PcInterfaceType.iur)
            {
                if (tsmi == apt.iomah)
                    ((iocxe)pc).ioca();
                else if (tsmi == apt.iomai)
                    ((iocxe)pc).iocb();
            }
            else if (pciv == PcInterfaceType.HD)
            {
                // Menu item iomaj selects iomk, iombm selects iomn, and any other item selects
                // iomj.
                iocwp useTCP = tsmi == apt.iomaj ? iocwp.iomk : tsmi == apt.iombm ? iocwp.iomn : iocwp.iomj;
                ((iocwr)pc).ioce(useTCP);
            }
            else if (pciv == PcInterfaceType.iust)
               ((iocwr)pc).ioce(iocwp.iomi);
            else if (pciv == PcInterfaceType.iusx)
                ((iocwr)pc).ioce(iocwp.iomm);
            else if (pciv == PcInterfaceType.iue)
                ((iocib)pc).ioca(iocia.iolu);
            else if (pciv == PcInterfaceType.iud)
            {
                // also add printer adapter port 1
                PhysId pid2 = iocbbk.ioca(PcInterfaceType.iun, 0);
                // The extra iun port 0 is added only if apr has no interface with that id yet.
                if (apr.iocf(pid2) == null)
                    apr.iocad(pid2);
            }
            


            iomap();
            iomcs(pc);
        }
        #region event handlers

        /// <summary>
        /// Deletes the selected tree item after confirmation; what that means depends on the tag's
        /// object type. Items tagged iocqm or iocbjb, and virtual iocali links with iojk set, are
        /// never deleted. When the form itself raises the event while iomd is false, channels and
        /// modules are deleted only with Shift held.
        /// </summary>
        private void iomen(object sender, System.EventArgs e)
        {
            iomls ilTag = apc.SelectedNode.Tag as iomls;
            if (ilTag == null)
                return;

            if (ilTag.ioma is iocqm || ilTag.ioma is iocbjb) // temp dpms client, RemoteIo client
                return;

            if (ilTag.ioma is iocals && (ilTag.ioma as iocals).ioca is iocali && ((ilTag.ioma as iocals).ioca as iocali).iojk)
                return; //temp/virtual dio conn


            bool autotriggered = sender == this && !iomd;
            if (ilTag.ioma is iocarg) // channel
            {
                if (autotriggered && System.Windows.Forms.Control.ModifierKeys != Keys.Shift)
                    return;

                if (!iomeo(apc.SelectedNode.Text))
                    return;

                apr.iocaf((iocarg)ilTag.ioma);
                iombx(apc.SelectedNode.Parent, true, false);
            }
            else if (ilTag.ioma is iocarf) // module
            {
                if (autotriggered && System.Windows.Forms.Control.ModifierKeys != Keys.Shift)
                    return;

                if (!iomeo(apc.SelectedNode.Text))
                    return;

                iocarf mMod = (iocarf)ilTag.ioma;
                // Computed before ioky removes the module. Such modules sit one level deeper, so
                // the grandparent is refreshed instead of the parent.
                bool bConverter = mMod.iocax.iocd == 1 && mMod.ioca.InterfaceType != PcInterfaceType.iuso;
                mMod.iocax.ioky(mMod, true);
                Crownwood.DotNetMagic.Controls.Node nSel = apc.SelectedNode;
                // The node of the first entry of the apr.ioce holder is refreshed too.
                Crownwood.DotNetMagic.Controls.Node nr = iomcc(((iocarg)apr.ioce).ioca(0));
                if (nr != null)
                    iombx(nr, false, false);
                if (bConverter)
                    iombx(nSel.Parent.Parent, true, false);
                else
                    iombx(nSel.Parent, true, false); // refr conns
            }
            else if (ilTag.ioma is iocix) // req
            {
                iocix rReq = ilTag.ioma as iocix;
                iocarg awIo = rReq.iocj.ioce;
                // Skipped for root nodes and for the request that rReq.iocj.iocd returns, so that
                // one request always stays.
                if (apc.SelectedNode.Parent != null && rReq != rReq.iocj.iocd)
                {
                    Crownwood.DotNetMagic.Controls.Node nRsel = apc.SelectedNode;
                    // The node to select next, the previous node or else the parent, is taken
                    // before the node is removed.
                    Crownwood.DotNetMagic.Controls.Node nRSelNew = nRsel.PreviousNode;
                    if (nRSelNew == null)
                        nRSelNew = nRsel.Parent;

                    if (!iomeo(apc.SelectedNode.Text))
                        return;

                    // Find the first module to attach to new req
                    var apb = rReq.ioca;
                    // The request's modules are collected before rReq.iocj.ioca removes the
                    // request. Each one's first link is then moved from awIo to the apr.ioce
                    // holder.
                    System.Collections.Generic.List<KeyValuePair<iociw, iocix>> nm = rReq.ioca();
                    rReq.iocj.ioca(rReq);

                    iomca(apc.Nodes, apr.ioce);

                    // reattach modules to other reqs
                    foreach (System.Collections.Generic.KeyValuePair<iociw, iocix> module in nm)
                    {
                        awIo.iocad(module.Key.iocb.Links[0]);
                        ((iocarg)apr.ioce).iocac(module.Key.iocb.Links[0]);
                    }
                    apc.SelectedNode = nRSelNew;
                    nRsel.Remove();
                    iomcj(apr.ioce, true);
                }
            }
            else if (ilTag.ioma is iocals)   // connection
            {
                iocals connPick = ilTag.ioma as iocals;
                iocarf mPick = connPick.ioch;
                if (mPick == null)
                    return;
                iocarg awPick = mPick.iocax;
                iocalv mMod = connPick.ioca;
                if (mMod.ioct || mMod.IsReadOnly)
                    return;

                // These module types are fixed parts of their holder and cannot be deleted this
                // way.
                if (mMod.iojn == ModuleType.GridForwarder || mMod.iojn == ModuleType.GridBackwarder ||
                    mMod.iojn == ModuleType.FPGA_conex || 
                    mMod.iojn == ModuleType.LinTrianguleFpgaModClickCntInv || mMod.iojn == ModuleType.FPGAEighthNoteDivider ||
                    mMod.iojn == ModuleType.FPGALowaFPGAEvtTrigger || mMod.iojn == ModuleType.FPGALowaFpgaModClickCntInv ||
                    mMod.iojn == ModuleType.FPGALowaFPGAFourthNoteDivider || mMod.iojn == ModuleType.FPGALowaFPGAEighthNoteDivider ||
                    mMod.iojn == ModuleType.FPGASyncOutModule || mMod.iojn == ModuleType.FPGASyncInModule
                    )
                    return;

                if (!iomeo(mMod.DisplayName))
                    return;

                // remove connection
                int nCon = 0;
                // Counts the module's links in the picked link's direction. A count of 1 means the
                // picked link was the only one, so only the holder awPick is rebuilt. Otherwise
                // the whole tree is rebuilt.
                iocahb ht = connPick.iocc;
                foreach (iocals ill in mMod.Links)
                {
                    if (ill.iocc == ht)
                        nCon++;
                }
                apr.iocaa(mMod);

                // finding node to select afterwards
                Crownwood.DotNetMagic.Controls.Node prevNodeBefore = apc.SelectedNode.PreviousSiblingNode;
                if (prevNodeBefore == null)
                    prevNodeBefore = apc.SelectedNode.Parent;

                object tagPrevBefore = null;
                if (prevNodeBefore != null && prevNodeBefore.Tag is iomls)
                    tagPrevBefore = ((iomls)prevNodeBefore.Tag).ioma;

                if (nCon == 1)
                    iomcj(awPick, false);   // no use refesh parent module, since connection was removed
                else
                    iomap(); // refesh tree, since deleted connection is not the only connection of the module

                if (tagPrevBefore != null)
                {
                    Crownwood.DotNetMagic.Controls.Node nPB = iomcb(apc.Nodes, tagPrevBefore);
                    // Clearing first makes assigning the same node register as a new selection.
                    if (apc.SelectedNode == nPB)
                        apc.ClearSelection();
                    apc.SelectedNode = nPB;
                }

                // if no new selected node is selected, we select to module icon
                if (apc.SelectedNode == null)
                {
                    Crownwood.DotNetMagic.Controls.Node nrMod = iomcc(mPick);
                    if (apc.SelectedNode == nrMod)
                        apc.ClearSelection();
                    apc.SelectedNode = nrMod;
                }

                // After removal, OPC, iocach and iocagb modules each get their own cleanup call.
                if (mMod is iocamj)
                    OPCModuleControl.RemoveItemsList((iocamj)mMod);
                else if (mMod is iocach)
                    iomyg.ioma((iocach)mMod);
                else if (mMod is iocagb)
                    ((iocagb)mMod).iocl();
            }
            else
            {
                // In mode cp.iomc, groups and iocbao items are not deleted; the key is routed to
                // iomin instead.
                if (apl == cp.iomc && (ilTag.ioma is iocaaw || ilTag.ioma is iocbao))
                {
                    iomin(apc, System.EventArgs.Empty); // set in/out
                }
                
                else if (ilTag.ioma is iocbgp)  //fieldbus
                {
                    // The owning bag comes from the parent node: from ioma for an iomqf tag,
                    // otherwise from iomf of an iommg tag.
                    iomls iltp = apc.SelectedNode.Parent.Tag as iomls;
                    if (iltp == null)
                        return;
                    iocbgq bag = null;
                    if (iltp is iomqf)
                        bag = ((iomqf)iltp).ioma;
                    else
                        bag = ((iommg)iltp).iomf as iocbgq;

                    if ((bag as iocalv).IsReadOnly)
                        return;

                    if (!iomeo(apc.SelectedNode.Text))
                        return;

                    // The tree and the Wago panel are refreshed only when iopd reports that the
                    // item was removed.
                    if (bag.iopd((iocbgp)ilTag.ioma))
                    {
                        iombx(apc.SelectedNode.Parent, true, false);
                        (bag as iocbjy)?.ioca();
                        ((((apk[("PanelHW")] as qualelia.Manager.PanelHW).ActivePanelControl()) as qualelia.Client.IoManager.WagoModuleControl)).iopm();
                    }
                }
                else if (ilTag.ioma is iocxx)    // sbk
                {
                    if (!iomeo(apc.SelectedNode.Text))
                        return;

                    iocxx sbkold = (iocxx)ilTag.ioma;
                    ((iocxw)((iocbao)sbkold).iocfq.ioca).ioca(sbkold);
                    iombx(apc.SelectedNode.Parent, true, false);
                    (((apk[("PanelHW")] as qualelia.Manager.PanelHW).ActivePanelControl()) as FobMModuleControl)?.ioma();
                }
            }
        }

        /// <summary>
        /// Asks whether to delete modname and returns true only for Yes. The iomh.ioma call gets a
        /// stored "do not ask again" setting and Yes as its default result.
        /// </summary>
        private bool iomeo(string modname)
        {
            string title = global::iomf.ioma("TitleIOManager");
            // Drops the last six characters of the localized title.
            title = title.Remove(title.Length - 6, 6);

            DialogResult dr = iomh.ioma("Software\\qualelia\\cytaRio\\Client\\MessageBoxes", "DoNotShowIoManagerDeleteConfirmation", DialogResult.Yes, global::iomf.ioma("DoNotAskMeAgain"), this, global::iomf.ioma("WarningDelete", modname), title, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2, aqg);
            // aqg is passed in and then cleared, so setting it affects only the next prompt.
            aqg = false;
            return dr == DialogResult.Yes;
        }

        /// <summary>
        /// Creates a group named "Group N", inserts it into the model and tree, selects it and
        /// starts editing its label. N starts at apr.iocaw() and goes up by one each time the name
        /// is taken among the top-level groups in apr.iocc. For example, if iocaw returns 3 and
        /// "Group 3" exists, the name is "Group 4". After 100 tries without a free name, nothing is
        /// added.
        /// </summary>
        private void iomep(object sender, System.EventArgs e)
        {
            string pcgr = string.Empty;

            int countGroups = apr.iocaw();
            int n = 0;
            for (;n < 100; n++)
            {
                // make a new unique name
				pcgr = "Group "+ countGroups.ToString();

                bool bExists = false;
                foreach (iocaaw pcrd in apr.iocc)
                {
                    if (pcrd.iocn == pcgr)
                    {
                        bExists = true;
                        countGroups += 1;
                        break;
                    }
                }

                if (!bExists)
                    break;
            }

            if (n == 100)
                return;

            iocaaw pcg = new iocaaw(pcgr);
            int ni;
            Crownwood.DotNetMagic.Controls.Node nout = iomeq(pcg, apc.SelectedNode, out ni);
            // iomeq has already inserted into the model; a null node or negative index means
            // nothing was inserted.
            if (nout == null || ni < 0)
                return;

            if (apc.SelectedNode != null && apc.SelectedNode.Tag is iomoo && ((iomoo)apc.SelectedNode.Tag).ioma is iocaaw)
                apc.SelectedNode.Nodes.Insert(ni, nout);
            else
                apc.Nodes.Insert(ni, nout);

            apc.SelectedNode = nout;

            // Label editing is delayed 10 ms with a timer when the selected node has no tag, and
            // starts at once otherwise.
            if (apc.SelectedNode != null && apc.SelectedNode.Tag == null)  // if over undefined data
            {
                // add timer to delay for acting on context menu
                Timer t = new Timer();
                t.Interval = 10;
                t.Tick += iomer;
                t.Start();
            }
            else
                iomer(sender, System.EventArgs.Empty);
        }

        /// <summary>
        /// Finds where a new group goes, inserts it into the model at that index and returns a tree
        /// node for it. The same index is used for the model and the tree, so both orders must
        /// match. Inside a selected group the search starts at the end. At the root it starts one
        /// before the end, then steps back over non-empty groups and iomop nodes.
        /// </summary>
        private Crownwood.DotNetMagic.Controls.Node iomeq(iocaaw pcg, Crownwood.DotNetMagic.Controls.Node nrSelection, out int index)
        {
            bool fromGroup = nrSelection != null && nrSelection.Tag is iomoo && ((iomoo)nrSelection.Tag).ioma is iocaaw;
            Crownwood.DotNetMagic.Controls.NodeCollection nc = fromGroup ? nrSelection.Nodes : apc.Nodes;
            // With root nodes [A, G1 (non-empty), U], index starts at 2. It steps over G1 to 1,
            // then stops at A, so the group is inserted before G1. An empty root gives -1 and
            // null.
            index = fromGroup ? nc.Count : nc.Count - 1;
            while (index > 0 && index <= nc.Count)
            {
                if (nc[index - 1].Tag is iomoo && ((iomoo)nc[index - 1].Tag).ioma is iocaaw && ((((iomoo)nc[index - 1].Tag).ioma as iocaaw).iocp.Count) > 0)
                    index -= 1;
                else if (nc[index - 1].Tag is iomop)    // Undefined data
                    index -= 1;
                else
                    break;
            }
            if (index < 0)
                return null;

            if (fromGroup)
            {
                iocaaw tgw = ((iomoo)nrSelection.Tag).ioma as iocaaw;
                // Each model is checked against its own count, tgw.ioct or apr.iocc, and null is
                // returned if the index is past the end.
                if (index > tgw.ioct.Count) return null;
                tgw.iocd(pcg, index);
            }
            else
            {
                if (index > apr.iocc.Count)
                    return null;
                apr.iocc.Insert(index, pcg);
            }

            return new Crownwood.DotNetMagic.Controls.Node(pcg.iocn, (int)IoLevelTag.Group) { Tag = iomao(pcg) };
        }

        /// <summary>
        /// Starts label editing on the selected node. When a timer fires it, the timer is stopped,
        /// unsubscribed and disposed first, so it runs only once.
        /// </summary>
        private void iomer(object sender, System.EventArgs e)
        {
            if (sender is System.Windows.Forms.Timer)
            {
                System.Windows.Forms.Timer t = (System.Windows.Forms.Timer)sender;
                t.Enabled = false;
                t.Tick -= iomer;
                t.Dispose();
            }

            if (apc.SelectedNode == null)
                return;

            apc.Focus();
            Crownwood.DotNetMagic.Controls.Node nr = apc.SelectedNode;

            apc.LabelEdit = true;
            nr.BeginEdit();
        }

        private void iomes(iocbgn eq)
        {
            // Adds equipment eq to the bag of the selected node: the node's iomf, or else ioma
            // when the tag is an iomqf.
            iommg iltag = apc.SelectedNode.Tag as iommg;
            if (iltag == null)
                return;

            iocbgq bag = iltag.iomf as iocbgq;
            if (bag == null)
            {
                if ((object)iltag is iomqf)
                    bag = ((iomqf)(object)iltag).ioma;

                if (bag == null)
                    return;
            }

            // When eq.iocl is set, a new iocbgn built from eq and eq.iocc is added instead of eq
            // itself.
            if (eq.iocl)
                eq = new iocbgn(eq, eq.iocc);

            // The last entry of bag.iolu is refreshed, which relies on iopb appending the new item
            // at the end.
            if (bag.iopb(eq))
                iomew(bag.iolu[bag.iolu.Count - 1]);
        }

        private void iomet(iocbgn eq)
        {
            // Applies eq to the fieldbus item of the selected iommp node, then refreshes it
            // through iomew.
            iommp iltag = apc.SelectedNode.Tag as iommp;
            if (iltag == null)
                return;

            iocbgp bam = (iltag as iomls).ioma as iocbgp;
            if (bam == null)
                return;

            bam.iocb(eq);
            iomew(bam);
        }

        private void iomeu(object sender, System.EventArgs e)
        {
            // Collapses the whole tree or one node, depending on the sender's type; any other
            // sender is ignored.
            Crownwood.DotNetMagic.Controls.TreeControl tc = sender as Crownwood.DotNetMagic.Controls.TreeControl;
            if (tc != null)
            {
                tc.CollapseAll();
                return;
            }
            Crownwood.DotNetMagic.Controls.Node nr = sender as Crownwood.DotNetMagic.Controls.Node;
            if (nr != null)
            {
                nr.CollapseAll();
                return;
            }
        }

        private void iomev(object sender, System.EventArgs e)
        {
            // Expands the whole tree or one node, depending on the sender's type; any other sender
            // is ignored.
            Crownwood.DotNetMagic.Controls.TreeControl tc = sender as Crownwood.DotNetMagic.Controls.TreeControl;
            if (tc != null)
            {
                tc.ExpandAll();
                return;
            }
            Crownwood.DotNetMagic.Controls.Node nr = sender as Crownwood.DotNetMagic.Controls.Node;
            if (nr != null)
            {
                nr.ExpandAll();
                return;
            }
        }
        #endregion

        #region Group other settings

        /// <summary>
        /// Refreshes the module node after a parameter change and updates the editor. It needs the
        /// PanelHW panel in apk and a module on the node. When a Wago control is active and
        /// eq.iocg.iocy is false, the control gets eq after iomct. Otherwise iomct(eq), or
        /// iomcn(mv) for a null eq, does the update.
        /// </summary>
        public void iomew(iocbgp eq)
        {
            qualelia.Manager.PanelHW iopnl = apk[("PanelHW")] as qualelia.Manager.PanelHW;
            if (iopnl == null)
                return;

            Crownwood.DotNetMagic.Controls.Node nr = apc.SelectedNode;
            if (nr.Tag is iommp)
                nr = nr.Parent; //when iomp node was selected (result of parameter change)

            iocalv mv = (nr.Tag as iommg)?.iomf;

            if (mv == null)
                return;

            iombx(nr, false, false);

            qualelia.Client.IoManager.WagoModuleControl ctrl = (((iopnl).ActivePanelControl())) as WagoModuleControl;

            if (eq != null && ctrl != null && !eq.iocg.iocy)
            {
                if (eq != null)
                {
                    // Do not change parameters through ioq method
                    aqb = true;
                    iomct(eq);
                    aqb = false;
                }                

                ctrl.ioma(eq);
            }
            else
            {
                if (eq != null)
                    iomct(eq);
                else
                    iomcn(mv);
            }
        }

        /// <summary>
        /// Runs iocy and iomdm on every top-level group node when recursive is set or nothing is
        /// selected; otherwise it runs them on the selected node. Non-group nodes are skipped. A
        /// selected group is then pushed to the PanelGroups editor in aox.
        /// </summary>
        private void iomex(bool recursive)
        {
            List<Crownwood.DotNetMagic.Controls.Node> nrs = new List<Crownwood.DotNetMagic.Controls.Node>();

            Crownwood.DotNetMagic.Controls.Node nrSelected = apc.SelectedNode;
            if (nrSelected == null || recursive)
            {
                foreach (Crownwood.DotNetMagic.Controls.Node nr in apc.Nodes)
                    nrs.Add(nr);
            }
            else
                nrs.Add(nrSelected);

            foreach (Crownwood.DotNetMagic.Controls.Node nr in nrs)
            {
                iomoo nrData = nr.Tag as iomoo;
                if (nrData == null)
                    continue;
                iocaaw miGrp = nrData.ioma as iocaaw;
                if (miGrp == null)
                    continue;
                miGrp.iocy();
                iomdm(nr);
                apc.Invalidate();
            }

            if (nrSelected != null)
            {
                // set selected data in datagridview editor
                qualelia.Manager.PanelGroups inp = aox.Controls[0] as qualelia.Manager.PanelGroups;
                if (inp == null)
                    return;
                iomoo iltag = nrSelected.Tag as iomoo;
                if (iltag == null)
                    return;
                iocaaw mpcg = iltag.ioma as iocaaw;
                if (mpcg == null)
                    return;
                inp.ApplyChangesToObject(mpcg, true);
            }
        }

        /// <summary>
        /// Adds filled profile modules to the first iocafu module in apr.iocd. Settings come from a
        /// dialog, and nothing happens when values.ioma is false. The loop starts at 1, so
        /// values.iomd = 4 creates three modules named prefix+"1" to prefix+"3".
        /// </summary>
        private void iomey(object sender, EventArgs e)
        {
            AddFilledProfilesValues values = new AddFilledProfilesValues();
            AddFilledProfilesDialog dlg = new AddFilledProfilesDialog(apr, values);
            dlg.ShowDialog(this);
            if (!values.ioma)
                return;

            iocafu mFpga = null;
            foreach (iocarg module in apr.iocd)
            {
                if (module is iocafu)
                {
                    mFpga = module as iocafu;
                    break;
                }
            }
            if (mFpga == null)
                return;

            // Also returns when the first entry is not an iocafv, since new modules are attached
            // through it.
            if (mFpga.iocc.Count == 0)      //no removeable blocks in fpga so can't be adding filled profile modules
                return;

            iocafv pRemovable = mFpga.iocc[0] as iocafv;  //any removeable module type works
            if (pRemovable == null)
                return;

            Crownwood.DotNetMagic.Controls.Node nParentnew = iomcc(pRemovable);
            if (nParentnew == null)
                return;

            Crownwood.DotNetMagic.Controls.Node nrSelect = null;
            bool bFullFpga = false;
            // New nodes are inserted after the existing entries, starting at the current count of
            // mFpga.ioew.iocd.ioci.
            int nIndex = mFpga.ioew.iocd.ioci.Count;
            for (int n = 1; n < values.iomd; n++)
            {
                iocafq profiles = apr.iocab(ModuleType.FPGAFilledProfile) as iocafq;
                profiles.Name = (values.iome + n.ToString());
                profiles.FilledProfile.Profile = values.iomc;
                profiles.Signal = values.iomb;
                apr.iocz(profiles);  // init tree item and solve links
                // Timebase is set after apr.iocz.
                profiles.Timebase = 10000;
                // A module the container rejects goes to the apr.ioce holder instead. Its holder
                // is rebuilt once after the loop.
                if (pRemovable.iocac(profiles.Links[0], mFpga.ioew.iocd))
                {
                    nrSelect = iombf(nParentnew, profiles.Links[0], nIndex);
                    nIndex++;
                }
                else
                {
                    ((iocarg)apr.ioce).iocac(profiles.Links[0]);
                    bFullFpga = true;
                }
            }
            if (bFullFpga)
                iomcj(apr.ioce, false);
            if (nrSelect != null)
            {
                apc.SelectedNode = nrSelect;
                apc.Invalidate();
            }

        }

        private void iomez(object sender, System.EventArgs e)
        {
            // Moves the selected request one place up.
            iomfb(apc.SelectedNode, true);
        }

        private void iomfa(object sender, System.EventArgs e)
        {
            // Moves the selected request one place down.
            iomfb(apc.SelectedNode, false);
        }

        /// <summary>
        /// Moves the request tagged on the selected node one place within its list. The model
        /// changes first, then iomfc moves toMove next to its former neighbour under nParent.
        /// Callers pass the selected node, so the tag read from apc.SelectedNode belongs to toMove.
        /// </summary>
        private void iomfb(Crownwood.DotNetMagic.Controls.Node toMove, bool moveUp)
        {
            if (toMove == null)
                return;

            iomls iltag = apc.SelectedNode.Tag as iomls;
            if (iltag == null)
                return;

            iocix ixMove = iltag.ioma as iocix;
            if (ixMove == null)
                return;

            Crownwood.DotNetMagic.Controls.Node nParent = toMove.Parent;

            // Requests whose holder has no ioce are not moved.
            if (ixMove.iocj.ioce == null)
                return;

            if (ixMove.ioca != null && nParent != null)
            {
                Crownwood.DotNetMagic.Controls.Node nResult;
                // Up swaps with the previous sibling through ioca.iocc, and down swaps with the
                // next sibling through ioca.iocd.
                if (moveUp)
                {
                    ixMove.ioca.iocc(ixMove);
                    nResult = toMove.PreviousSiblingNode;
                }
                else
                {
                    ixMove.ioca.iocd(ixMove);
                    nResult = toMove.NextSiblingNode;
                }
                iomfc(nParent, toMove, nResult);
            }
        }
        #endregion
    }
