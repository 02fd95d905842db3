/*
 * Edits an iocbkc module reached through a link and shows its live values. Before binding, iomax
 * resolves the flex module (iomek) from the module's iodi and its owner (iombv) from iomek's ioed.
 * Replies decoded by iomdi into the owner's signals are copied onto the module's signals by
 * UpdateActualValues. Both grids use fixed item types with all groups expanded. Changes to
 * AddressMode, EcoMode and ConnectionMode in the property grid trigger main-form rebuilds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Utility;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;

namespace qualelia.Client.IoManager
    {
    internal class iomtg : iomjl
        {
        private IContainer components;

        /// <summary>
        /// Owner of iomek; it holds the decoded diagnostic values.
        /// </summary>
        protected iocqg iombv;

        /// <summary>
        /// Flex module taken from the bound iocbkc's iodi.
        /// </summary>
        protected iocbjy iomek;

        /// <summary>
        /// True only during iomax's base binding, so re-entrant iomax and iomay calls return at
        /// once.
        /// </summary>
        protected bool iomel;

        public iomtg()
        {
            this.InitializeComponent();
            // Each grid gets a fixed item type and a callback that returns that same type for any
            // item.
            this.iomdd.iomc(typeof(iocbkk));
            this.iomdd.ioma += this.GetAnalogTerminalType;
            // The criteria string is set only on the analog grid; the digital grid gets none.
            string str = "[CanBeActive] = true";
            this.iomdd.iome(str);
            this.iomdd.iomb.OptionsBehavior.AutoExpandAllGroups = true;
            this.iomdd.vu = true;
            this.iomde.iomc(typeof(iocbkf));
            this.iomde.ioma += this.GetDigitalTerminalType;
            this.iomde.iomb.OptionsBehavior.AutoExpandAllGroups = true;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; names and localized titles come from WagoModuleControl's resources.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new global::System.Resources.ResourceManager(typeof(global::qualelia.Client.IoManager.WagoModuleControl));
            this.iomcv.SuspendLayout();
            this.iomcw.SuspendLayout();
            this.iomdb.SuspendLayout();
            this.iomdc.SuspendLayout();
            this.SuspendLayout();
            this.iomcv.Name = "tabControl1";
            this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
            this.iomcw.Name = "modTab";
            this.iomcw.Title = resources.GetString("modTab.Title");
            this.iomcx.Name = "propGrid";
            this.iomcy.Name = "pictureBox1";
            this.iomdb.AccessibleDescription = resources.GetString("analogTab.AccessibleDescription");
            this.iomdb.AccessibleName = resources.GetString("analogTab.AccessibleName");
            this.iomdb.Name = "analogTab";
            this.iomdb.Title = resources.GetString("analogTab.Title");
            this.iomdc.AccessibleDescription = resources.GetString("digitalTab.AccessibleDescription");
            this.iomdc.AccessibleName = resources.GetString("digitalTab.AccessibleName");
            this.iomdc.Name = "digitalTab";
            this.iomdc.Title = resources.GetString("digitalTab.Title");
            this.iomdd.Name = "analogGrid";
            this.iomde.Name = "digitalGrid";
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((Point)(resources.GetObject("$this.Location")));
            this.Name = "WagoModuleControl";
            this.RightToLeft = ((RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((Size)(resources.GetObject("$this.Size")));
            this.iomcv.ResumeLayout(false);
            this.iomcw.ResumeLayout(false);
            this.iomdb.ResumeLayout(false);
            this.iomdc.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Adds requests for the owner only when the bound module is an iocbkc.
        /// </summary>
        protected override void iomar(IDiagnoseProvider diagnoseProvider, global::System.Collections.Generic.List<DiagnoseRequest> requests, ref int counter)
        {
            if (this.ioma != null)
                {
                this.iomdi.ioma(this.iombv, this.iomdf, requests, null);
            }
        }
        /// <summary>
        /// Ignores other request ids and empty data; iomaj is skipped while the control is being
        /// disposed.
        /// </summary>
        public override void iomac(string source, int requestId, object[] data)
        {
            if (requestId != this.iomdh)
                {
                return;
            }
            if (data == null || data.Length == 0)
                {
                return;
            }
            this.iomdi.ioma(data);
            this.UpdateActualValues();
            if (!this.Disposing)
                {
                this.iomaj();
            }
        }
        /// <summary>
        /// Uses index 1 for Input, else 0. Only iocbkk analog and iocbkl digital signals are
        /// touched, each matched by its own Id against the owner's signals. The first id match
        /// supplies CurrentValue if its Source equals the signal's TerminalTypeNr; otherwise, or
        /// with no match, the value becomes NaN.
        /// </summary>
        private void UpdateActualValues()
        {
            int num = (this.iomdf == iocahb.Input) ? 1 : 0;
            if (num >= ((iocalv)this.iomek).Links.Length || num >= ((iocalv)this.iombv).Links.Length)
                {
                return;
            }
            if (this.ioma == null)
                {
                return;
            }
            if (this.iombv == null)
                {
                return;
            }
            foreach (iocbap actualValueWrapper in ((iocalv)this.ioma).Links[num].iocag)
                {
                iocbkk iocbkk = actualValueWrapper as iocbkk;
                if (iocbkk != null)
                    {
                    bool flag = false;
                    foreach (iocbap iocbap in ((iocalv)this.iombv).Links[num].iocag)
                        {
                        iocapu iocapu = (iocapu)iocbap;
                        if (((iocbao)iocapu).iocw == iocbkk.Id)
                            {
                            // A differing Source ends the search at the first id match.
                            if (((iocapt)iocapu).Source != (actualValueWrapper as iocbke).TerminalTypeNr)
                                {
                                break;
                            }
                            ((iocbao)actualValueWrapper).CurrentValue = ((iocbao)iocapu).CurrentValue;
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                        {
                        ((iocbao)actualValueWrapper).CurrentValue = double.NaN;
                    }
                }
            }
            foreach (iocbao iocbao in ((iocalv)this.ioma).Links[num].iocah)
                {
                iocbkl iocbkl = iocbao as iocbkl;
                if (iocbkl != null)
                    {
                    bool flag2 = false;
                    foreach (iocbao iocbao2 in ((iocalv)this.iombv).Links[num].iocah)
                        {
                        if (iocbao2.iocw == iocbkl.Id)
                            {
                            if (((iocapw)iocbao2).Source != (iocbao as iocbke).TerminalTypeNr)
                                {
                                break;
                            }
                            iocbao.CurrentValue = iocbao2.CurrentValue;
                            flag2 = true;
                            break;
                        }
                    }
                    if (!flag2)
                        {
                        iocbao.CurrentValue = double.NaN;
                    }
                }
            }
        }

        /// <summary>
        /// iomcz as an iocbkc, or null for other module types.
        /// </summary>
        public iocbkc ioma
            {
            get
                {
                return this.iomcz as iocbkc;
            }
        }

        /// <summary>
        /// A missing step anywhere in the chain of link, iocbkc, flex module and owner returns
        /// before binding. In that case iomek may already hold the new module.
        /// </summary>
        public override void iomax(object parent, object id)
        {
            if (this.iomel)
                {
                return;
            }
            iocals iocals = parent as iocals;
            if (iocals == null)
                {
                return;
            }
            iocbkc iocbkc = iocals.ioca as iocbkc;
            if (iocbkc == null)
                {
                return;
            }
            this.iomek = (iocbkc.iodi as iocbjy);
            if (this.iomek == null)
                {
                return;
            }
            this.iombv = (((iocapb)this.iomek).ioed as iocqg);
            if (this.iombv == null)
                {
                return;
            }
            this.iomel = true;
            base.iomax(parent, id);
            // Group rows show only the grouped value.
            this.iomdd.iomb.GroupFormat = "{1}";
            this.iomde.iomb.GroupFormat = "{1}";
            this.iomcx.Refresh();
            this.iomel = false;
        }
        public override void iomay()
        {
            if (this.iomel)
                {
                return;
            }
            base.iomay();
        }
        /// <summary>
        /// For AddressMode or EcoMode, iomci is called with false on the ioch of each link with
        /// iock, then iomcn rebuilds the module; EcoMode also reloads the analog grid before ioml.
        /// For ConnectionMode, when the mode is defined and DPC31 disagrees with an Output view,
        /// iomu gets cp 4 for KBus, else 1. Example: KBus on an Output view compares false with
        /// true, so iomu gets 4. Other properties go to the base handler.
        /// </summary>
        protected override void iomae(object sender, PropertyValueChangedEventArgs e)
        {
            var mainForm = iomjp.ape;
            if (e.ChangedItem.PropertyDescriptor.Name == "AddressMode" || e.ChangedItem.PropertyDescriptor.Name == "EcoMode")
                {
                for (int i = 0; i < this.iomcz.Links.Length; i++)
                    {
                    if (this.iomcz.Links[i].iock)
                        {
                        mainForm.iomci(this.iomcz.Links[i].ioch, false);
                    }
                }
                mainForm.iomcn(this.iomcz);
                if (e.ChangedItem.PropertyDescriptor.Name == "EcoMode")
                    {
                    this.iomdd.iomcd();
                    this.iomdd.iombv(this.iomcz, true, false, this.iomdf);
                }
                this.ioml();
                return;
            }
            if (e.ChangedItem.PropertyDescriptor.Name == "ConnectionMode")
                {
                var idf = this.iomdf;
                iocbkb iocbkb = (this.iomcz as iocbkb);
                if (iocbkb.ConnectionMode != WagoConnectionMode.Undefined && ((iocbkb.ConnectionMode == WagoConnectionMode.DPC31) != (idf == iocahb.Output)))
                    {
                    mainForm.iomu((iomjp.cp)((iocbkb.ConnectionMode == WagoConnectionMode.KBus) ? 4 : 1), true, true, false);
                    mainForm.iomcn(iocbkb);
                    return;
                }
            }
            else
                {
                base.iomae(sender, e);
            }
        }
        /// <summary>
        /// Both resolvers ignore the item.
        /// </summary>
        private Type GetAnalogTerminalType(object item)
        {
            return typeof(iocbkk);
        }
        private Type GetDigitalTerminalType(object item)
        {
            return typeof(iocbkl);
        }
        protected override void iomaz(iomcm control, iocahb direction, bool flag)
        {
            base.iomaz(control, direction, flag);
        }
    }
}
