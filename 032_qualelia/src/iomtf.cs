/*
 * Edits a flex module and shows its live values. iomax resolves the module (flexModule) and its
 * owning iocqg (iombv) from either a value container or a link. iomag adds a Diagnostics tab and
 * shows the Analog and Digital tabs only when they have signals. Polling runs through iomar, which
 * builds requests, and iomac, which decodes replies into iombv's signals; UpdateActualValues then
 * copies those values onto flexModule's matching signals. Two links read the configuration from
 * the device or auto-detect terminals, and the autodetect one is also offered as menu item iomce.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

internal class iomtf : WagoModuleControl, iocboe
        {
        private IContainer components;

        /// <summary>
        /// Panel under the property grid that holds both links; it is anchored left and bottom.
        /// </summary>
        protected iomw avm;

        protected LinkLabel iombw;

        /// <summary>
        /// Autodetect link; its text also labels iomce.
        /// </summary>
        protected LinkLabel iomcb;

        /// <summary>
        /// Owner of flexModule, reached through ioed, or from a link as the iocqg whose iodr[0] is
        /// the module; diagnostic replies land in its signals.
        /// </summary>
        protected iocqg iombv;

        private iocbjy flexModule;

        /// <summary>
        /// Content of the Diagnostics tab. The tab itself is only created in iomag, and iomar and
        /// iomac read its Selected state.
        /// </summary>
        private FlexDiagnosticsControl diagnosticsControl;

        private TabPage diagnosticsTab;

        /// <summary>
        /// Menu item that shares its text and click handler with iomcb; it is disposed here, not by
        /// components.
        /// </summary>
        public ToolStripMenuItem iomce;

        public iomtf()
        {
            this.InitializeComponent();
            this.diagnosticsControl = new FlexDiagnosticsControl(this);
            this.iomdd.vt = true;
            this.iomde.vt = true;
            // Both grids share two handlers that block editing and blank the cells of K-Bus rows
            // whose iomf is "-1;-1".
            this.iomdd.iomb.ShowingEditor += this.ioma;
            this.iomdd.iomb.CustomDrawCell += this.ioma;
            this.iomde.iomb.ShowingEditor += this.ioma;
            this.iomde.iomb.CustomDrawCell += this.ioma;
            // Same ShowInFlexModule condition that HasAnalogSignals and HasDigitalSignals test for
            // outputs.
            this.iomdd.iome("[ShowInFlexModule] = true");
            this.iomde.iome("[ShowInFlexModule] = true");
            this.iomcb.Text = global::iomf.ioma("AutoDetectTerminals");
            this.iomcb.LinkArea = new LinkArea(0, this.iomcb.Text.Length);
            // Link areas are reset to the length of the localized text, because the designer's
            // LinkArea(0, 30) fits only its own default text.
            this.iombw.Text = global::iomf.ioma("DPMSReadConfig");
            this.iombw.LinkArea = new LinkArea(0, this.iombw.Text.Length);
            // Built after localization so the menu shows the translated text.
            this.iomce = new ToolStripMenuItem(this.iomcb.Text, null, this.OnAutodetectTerminalsClick);
            this.iomi(190);
        }
        /// <summary>
        /// Detaches and disposes the menu item created in the constructor, then nulls it so a
        /// second Dispose skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }

                if (this.iomce != null)
                {
                    this.iomce.Click -= this.OnAutodetectTerminalsClick;
                    this.iomce.Dispose();
                    this.iomce = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: avm, holding both links, sits at the bottom of the General tab under
        /// iomcx.
        /// </summary>
        private void InitializeComponent()
        {
            this.avm = new iomw();
            this.iomcb = new LinkLabel();
            this.iombw = new LinkLabel();
            this.iomcv.SuspendLayout();
            this.iomcw.SuspendLayout();
            ((ISupportInitialize)this.iomcy).BeginInit();
            this.iomdb.SuspendLayout();
            this.iomdc.SuspendLayout();
            this.avm.SuspendLayout();
            this.SuspendLayout();
            this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
            this.iomcw.Controls.Add(this.avm);
            this.iomcw.Title = "General";
            this.iomcw.Controls.SetChildIndex(this.avm, 0);
            this.iomcw.Controls.SetChildIndex(this.iomcx, 0);
            this.iomcw.Controls.SetChildIndex(this.iomcy, 0);
            this.iomcx.Size = new Size(338, 453);
            this.iomdb.Title = "Analog";
            this.iomdc.Title = "Digital";
            this.avm.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
            this.avm.ioma = SystemColors.ControlDark;
            this.avm.Controls.Add(this.iomcb);
            this.avm.Controls.Add(this.iombw);
            this.avm.Location = new Point(16, 466);
            this.avm.Name = "addPanel";
            this.avm.Size = new Size(338, 47);
            this.avm.TabIndex = 8;
            this.iomcb.Location = new Point(3, 8);
            this.iomcb.Name = "linkAutodetect";
            this.iomcb.Size = new Size(325, 17);
            this.iomcb.TabIndex = 3;
            this.iomcb.TabStop = true;
            this.iomcb.Text = "Autodetect terminals";
            this.iomcb.Click += this.OnAutodetectTerminalsClick;
            this.iombw.ImeMode = ImeMode.NoControl;
            this.iombw.LinkArea = new LinkArea(0, 30);
            this.iombw.LinkBehavior = LinkBehavior.AlwaysUnderline;
            this.iombw.Location = new Point(3, 25);
            this.iombw.Name = "linkReadConfig";
            this.iombw.Size = new Size(325, 17);
            this.iombw.TabIndex = 1;
            this.iombw.TabStop = true;
            this.iombw.Text = "Read configuration from device";
            this.iombw.Click += this.OnReadConfigurationClick;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.Name = "WagoFlexModuleControl";
            this.iomcv.ResumeLayout(false);
            this.iomcw.ResumeLayout(false);
            this.iomcw.PerformLayout();
            ((ISupportInitialize)this.iomcy).EndInit();
            this.iomdb.ResumeLayout(false);
            this.iomdc.ResumeLayout(false);
            this.avm.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Replaces iocboh.ioca with the device's non-loopback adapters, in the order reported.
        /// Without an IDiagnoseProvider3 or a NetworkConfiguration reply, iocboh.ioca is left
        /// unchanged.
        /// </summary>
        private void UpdateNetworkAdapters()
        {
            using (new WaitCursor())
            {
                IDiagnoseProvider3 diagnoseProvider3 = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
                if (diagnoseProvider3 != null)
                {
                    NetworkConfiguration networkConfiguration = diagnoseProvider3.DoCommandEx(DiagCommandType.GetDeviceNetConfig, null) as NetworkConfiguration;
                    if (networkConfiguration != null)
                    {
                        List<NetworkAdapter> list = new List<NetworkAdapter>();
                        using (IEnumerator<NetworkAdapter> enumerator = ((IEnumerable<NetworkAdapter>)networkConfiguration.Adapters).GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                NetworkAdapter networkAdapter = enumerator.Current;
                                if (networkAdapter.ItfType != NetworkInterfaceType.Loopback)
                                {
                                    list.Add(networkAdapter);
                                }
                            }
                        }
                        iocboh.ioca = list.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Accepts either an iocbgp value container or an owner link. Output maps to link index 0
        /// and anything else to 1. For a link, parent and id are rewritten to the flex module's
        /// link at that index and to the module itself, so the base class binds flex-module
        /// signals.
        /// </summary>
        public override void iomax(object parent, object id)
        {
            if (this.iomel)
                {
                return;
            }
            iocals link = null;
            iocbgp valueContainer = parent as iocbgp;
            if (valueContainer != null)
                {
                iocahb iocl = (iocahb)valueContainer.iocl;
                this.flexModule = (valueContainer.ioca as iocbjy);
                link = ((iocalv)((iocapb)this.flexModule).ioed).Links[(iocl == iocahb.Output) ? 0 : 1];
                this.iombv = ((iocapb)this.flexModule).ioed as iocqg;
            }
            else
                {
                link = (parent as iocals);
                this.iombv = (link.ioca as iocqg);
                // The flex module is the owner's first iodr entry.
                this.flexModule = (((iocaoz)this.iombv).iodr[0] as iocbjy);
                parent = ((iocalv)this.flexModule).Links[(link.iocc == iocahb.Output) ? 0 : 1];
                id = this.flexModule;
            }
            // Holding Shift refreshes the adapter list and also sets the diagnostics control's
            // iomb flag below.
            if (ModifierKeys.HasFlag(Keys.Shift))
                {
                this.UpdateNetworkAdapters();
            }
            base.iomax(parent, id);
            this.diagnosticsControl.ioma = (((iocalv)this.flexModule).iojn == ModuleType.Local_AnaDig);
            this.diagnosticsControl.iomb = ModifierKeys.HasFlag(Keys.Shift);
            // This registration is undone in iomay. UpdateActualValues fills the grids now rather
            // than after the next reply.
            iocbof.ioca = this;
            this.UpdateActualValues();
            iocwt node = link.ioch as iocwt;
            if (node != null)
                {
                iomjp.ape.iomhe(node);
            }
        }

        /// <summary>
        /// Skipped while iomel is set; otherwise it clears the iocbof registration and calls ionx.
        /// Both link handlers call it before contacting the device.
        /// </summary>
        public override void iomay()
        {
            if (this.iomel)
                {
                return;
            }
            base.iomay();
            iocbof.ioca = null;
            this.diagnosticsControl.ionx();
        }

        /// <summary>
        /// Neither device action is offered on a read-only module.
        /// </summary>
        protected override void ionk()
        {
            base.ionk();
            this.iomcb.Enabled = !this.iomcz.IsReadOnly;
            this.iombw.Enabled = !this.iomcz.IsReadOnly;
        }

        /// <summary>
        /// Diagnostics is added once. Analog goes to index 1 and Digital to index 2 when enough
        /// tabs exist, otherwise they are appended, and each is removed when it has no signals.
        /// Example: starting from General and Diagnostics (count 2), Analog is inserted at 1;
        /// Digital then sees count 3 and goes to 2, ahead of Diagnostics.
        /// </summary>
        protected override void iomag(bool showAll)
        {
            base.iomag(showAll);
            if (this.diagnosticsTab == null)
                {
                this.diagnosticsTab = new TabPage(global::iomf.ioma("Diagnostics"), this.diagnosticsControl, this.iomcv.ImageList, 56);
                this.iomcv.TabPages.Add(this.diagnosticsTab);
            }
            if (this.HasAnalogSignals(showAll))
                {
                if (!this.iomcv.TabPages.Contains(this.iomdb))
                    {
                    if (this.iomcv.TabPages.Count > 1)
                        {
                        this.iomcv.TabPages.Insert(1, this.iomdb);
                    }
                    else
                        {
                        this.iomcv.TabPages.Add(this.iomdb);
                    }
                }
                this.iomdd.iombv(this.iomcz, true, showAll, this.iomdf);
            }
            else if (this.iomcv.TabPages.Contains(this.iomdb))
                {
                this.iomcv.TabPages.Remove(this.iomdb);
            }
            if (this.HasDigitalSignals(showAll))
                {
                if (!this.iomcv.TabPages.Contains(this.iomdc))
                    {
                    if (this.iomcv.TabPages.Count > 2)
                        {
                        this.iomcv.TabPages.Insert(2, this.iomdc);
                    }
                    else
                        {
                        this.iomcv.TabPages.Add(this.iomdc);
                    }
                }
                this.iomde.iombv(this.iomcz, false, showAll, this.iomdf);
                return;
            }
            if (this.iomcv.TabPages.Contains(this.iomdc))
                {
                this.iomcv.TabPages.Remove(this.iomdc);
            }
        }

        /// <summary>
        /// For outputs, only iocbkg signals with ShowInFlexModule count; for other directions any
        /// signal counts. An empty array gives false.
        /// </summary>
        private bool HasAnalogSignals(bool showAll)
        {
            iocbap[] array = this.iomcz.iocj(this.iomdf, showAll);
            if (this.iomdf == iocahb.Output)
                {
                foreach (var iocbap in array)
                {
                    global::iocbkg iocbkg = iocbap as global::iocbkg;
                    if (iocbkg != null && iocbkg.ShowInFlexModule)
                    {
                        return true;
                    }
                }
                return false;
            }
            return array.Length > 0;
        }

        /// <summary>
        /// Digital counterpart of HasAnalogSignals, with iocbkf carrying the flag.
        /// </summary>
        private bool HasDigitalSignals(bool showAll)
        {
            iocbao[] array = this.iomcz.iocl(this.iomdf, showAll);
            if (this.iomdf == iocahb.Output)
                {
                foreach (var item in array)
                {
                    var item1 = item as iocbkf;
                    if (item1 != null && item1.ShowInFlexModule)
                    {
                        return true;
                    }
                }
                return false;
            }
            return array.Length > 0;
        }

        /// <summary>
        /// Chooses one of three request sets, and iomac must branch the same way. The Diagnostics
        /// tab delegates to diagnosticsControl. An Output view of an iodf owner adds one
        /// message-based request with Id 71 and the module number as offset. Otherwise iomdi builds
        /// the requests.
        /// </summary>
        protected override void iomar(IDiagnoseProvider diagnoseProvider, List<DiagnoseRequest> requests, ref int counter)
        {
            if (this.diagnosticsTab.Selected)
                {
                this.diagnosticsControl.ionw(this.iombv);
                this.diagnosticsControl.iopj(this.flexModule, requests);
                return;
            }
            this.diagnosticsControl.ionx();
            if (((iocaoz)this.iombv).iodf && this.iomdf == iocahb.Output)
                {
                DiagnoseRequest item = new DiagnoseRequest
                {
                    RequestType = DiagnoseRequestType.MessageBased,
                    Id = 71,
                    Offset = ((iocalv)this.iombv).ModuleNr
                };
                requests.Add(item);
                return;
            }
            this.iomdi.ioma(this.iombv, this.iomdf, requests, null);
        }

        /// <summary>
        /// Ignores replies to other request ids and replies with empty data.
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
            if (this.diagnosticsTab.Selected)
                {
                this.diagnosticsControl.iopk(data);
                return;
            }
            if (((iocaoz)this.iombv).iodf && this.iomdf == iocahb.Output)
                {
                // Without a byte[] in data[0], every signal of the owner's link 0 is set to zero.
                byte[] array = data[0] as byte[];
                if (array == null)
                    {
                    foreach (iocbap item in ((iocalv)this.iombv).Links[0].iocag)
                    {
                        ((iocbao)(iocapu)item).CurrentValue = 0.0;
                    }
                    foreach (iocbao actualValueWrapper in ((iocalv)this.iombv).Links[0].iocah)
                    {
                        ((iocbao)(iocapx)actualValueWrapper).CurrentValue = 0.0;
                    }
                }
                else
                    {
                    iocbap[] array2 = ((iocalv)this.iombv).Links[0].iocag;
                    if (array2.Length != 0)
                    {
                        // Each analog signal decodes itself through iodv, starting at byte iody /
                        // 8.
                        foreach (iocbap item2 in array2)
                        {
                            iocapu iocapu = (iocapu)item2;
                            ((iocbao)iocapu).iodv(array, iocapu.iody / 8);
                        }
                    }
                    int num = array.Length;
                    iocbao[] array4 = ((iocalv)this.iombv).Links[0].iocah;
                    if (array4.Length != 0)
                    {
                        foreach (iocapx iocapx in array4)
                        {
                            // Digital signals whose byte lies past the end of the reply keep their
                            // value. Example: iody 13 reads byte 1 with mask 1 << 5 = 32, so 0x20
                            // gives 1.0 and 0x00 gives 0.0.
                            if (iocapx.iody / 8 < num)
                            {
                                int num2 = 1 << iocapx.iody % 8;
                                ((iocbao)iocapx).CurrentValue = ((array[iocapx.iody / 8] & num2) != 0) ? 1.0 : 0.0;
                            }
                        }
                    }
                }
            }
            else
                {
                this.iomdi.ioma(data);
            }
            // iomaj is skipped while the control is being disposed.
            this.UpdateActualValues();
            if (!this.Disposing)
                {
                this.iomaj();
            }
        }

        /// <summary>
        /// Uses index 1 for Input, else 0, and returns if either module lacks that link. Each flex
        /// signal is matched by id against the owner's signals, using the id of flexModule.ioca's
        /// mapped item, else its own. A match whose Source equals the flex signal's TerminalTypeNr
        /// supplies CurrentValue; anything else yields NaN.
        /// </summary>
        private void UpdateActualValues()
        {
            int num = (this.iomdf == iocahb.Input) ? 1 : 0;
            if (num >= ((iocalv)this.flexModule).Links.Length || num >= ((iocalv)this.iombv).Links.Length)
                {
                return;
            }

            foreach (iocbap iocbap in ((iocalv)this.flexModule).Links[num].iocag)
            {
                iocbkk iocbkk = this.flexModule.ioca(iocbap);
                SignalId theId = (iocbkk == null) ? iocbap.Id : iocbkk.Id;
                bool nice = false;
                foreach (iocbap iocbap2 in ((iocalv)this.iombv).Links[num].iocag)
                {
                    iocapu iocapu = (iocapu)iocbap2;
                    if (((iocbao)iocapu).iocw != theId)
                    {
                        continue;
                    }
                    // Only the first id match is considered; a differing Source ends the search.
                    if (((iocapt)iocapu).Source != (iocbap as iocbke).TerminalTypeNr)
                    {
                        break;
                    }
                    ((iocbao)iocbap).CurrentValue = ((iocbao)iocapu).CurrentValue;
                    nice = true;
                    break;
                }
                if (!nice)
                {
                    ((iocbao)iocbap).CurrentValue = double.NaN;
                }
            }

            // Same matching rules for digital signals.
            foreach (iocbao actualValueWrapper in ((iocalv)this.flexModule).Links[num].iocah)
            {
                iocbkl iocbkl = this.flexModule.ioca(actualValueWrapper);
                SignalId theId2 = (iocbkl == null) ? actualValueWrapper.Id : iocbkl.Id;
                bool nice2 = false;
                foreach (iocbao actualValueWrapper2 in ((iocalv)this.iombv).Links[num].iocah)
                {
                    if (actualValueWrapper2.iocw != theId2)
                    {
                        continue;
                    }
                    if (((iocapw)actualValueWrapper2).Source != (actualValueWrapper as iocbke).TerminalTypeNr)
                    {
                        break;
                    }
                    actualValueWrapper.CurrentValue = actualValueWrapper2.CurrentValue;
                    nice2 = true;
                    break;
                }
                if (!nice2)
                {
                    actualValueWrapper.CurrentValue = double.NaN;
                }
            }
        }

        protected override void iomae(object sender, PropertyValueChangedEventArgs e)
        {
            base.iomae(sender, e);
        }

        /// <summary>
        /// Passes the owner iombv to iomch, not the given module.
        /// </summary>
        protected override void iomba(iocalv module)
        {
            iomjp.ape.iomch(this.iombv);
        }

        /// <summary>
        /// Unbinds via iomay, then requires iombv.iodg; without it an error box appears and nothing
        /// is read.
        /// </summary>
        private void OnReadConfigurationClick(object sender, EventArgs e)
        {
            iomay();
            if (!((iocaoz)this.iombv).iodg)
            {
                MessageBox.Show(iomjp.ape, global::iomf.ioma("FlexIsRequiredForThisOperation"), this.iombw.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            var diagnose = new iomhr(this.iombv);
            try
            {
                // A false result shows nothing, and on success the values and view are refreshed.
                // Exceptions are logged with the module type name and shown to the user.
                if (diagnose.ioma())
                {
                    MessageBox.Show(global::iomf.ioma("DPMSReadOk"));
                    UpdateActualValues();
                    ioml();
                }
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Error reading configuration from {0}: {1}", iocalf.ioca(((iocalv)this.iombv).iojn), ex.ToString());
                MessageBox.Show(this, ex.Message, iomjp.ape.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Unbinds, then reads the device's diagnostics XML and collects the Name/Value attributes
        /// of the Diagnostic/Properties children into flexModule.ioca. It then refreshes via iomew
        /// and iopm. A missing provider, empty reply or missing element ends the method silently;
        /// exceptions are shown in a message box.
        /// </summary>
        private void OnAutodetectTerminalsClick(object sender, EventArgs e)
        {
            iomay();
            try
            {
                var diagp = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
                if (diagp == null) { return; }
                const string configuration = "<?xml version=\"1.0\" encoding=\"utf-8\" ?><Diagnostic><Display><WithoutSlots>0</WithoutSlots></Display></Diagnostic>";
                // The port is 62100 plus the module's ioee; for example, ioee 2 gives 62102. Ten
                // seconds is passed as the timespan.
                var xmlarg = new SendXmlFileArgs(((iocaoz)this.iombv).IpAddress, 62100 + ((iocapb)this.flexModule).ioee, configuration, TimeSpan.FromSeconds(10), ((iocaoz)this.iombv).iodf);

                string xml = diagp.DoCommandEx(DiagCommandType.GetDiagnosticsXML, xmlarg) as string;
                if (string.IsNullOrEmpty(xml)) { return; }
                var xmldoc = new XmlDocument();
                // With no resolver set, external resources referenced by the reply are not
                // fetched.
                xmldoc.XmlResolver = null;
                xmldoc.LoadXml(xml);
                var root = xmldoc["Diagnostic"];
                if (root == null) { return; }
                if (root["Properties"] == null) { return; }
                var props = new Dictionary<string, string>();
                foreach (XmlNode n in root["Properties"].ChildNodes)
                {
                    // Nodes without attributes are skipped. A repeated Name makes Add throw, which
                    // the catch reports.
                    if (n.Attributes != null)
                        props.Add(n.Attributes["Name"].Value, n.Attributes["Value"].Value);
                }
                this.flexModule.ioca(props);
                iomjp.ape.iomew(null);
                this.iopm();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Outside the designer, forwards the current diagnose provider to ionl after each tab
        /// change, if a provider exists.
        /// </summary>
        protected override void iopl(TabControl tabControl, TabPage oldPage, TabPage newPage)
        {
            if (this.DesignMode)
            {
                return;
            }
            base.iopl(tabControl, oldPage, newPage);
            IDiagnoseProvider iditem = iomjp.ape.iomhb(false);
            if (iditem != null)
                {
                ionl(iditem);
            }
        }
        /// <summary>
        /// Refreshes, then copies the owner's values onto the flex signals again.
        /// </summary>
        public override void iopm()
        {
            base.iopm();
            this.UpdateActualValues();
        }
        /// <summary>
        /// Loads a into a modal iomaqv dialog and writes back only on OK; the same instance is
        /// returned either way.
        /// </summary>
        public iocbnk ioqf(iocbnk a)
        {
            using (iomaqv iomaqv = new iomaqv())
            {
                iomaqv.ioma(a);
                if (iomaqv.ShowDialog(this) == DialogResult.OK)
                {
                    iomaqv.iomb(a);
                }
            }
            return a;
        }

        /// <summary>
        /// Cancels the editor for a focused K-Bus row whose iomf is "-1;-1".
        /// </summary>
        protected void ioma(object gridview, CancelEventArgs e)
        {
            iocbke iocbke = ((gridview as GridView).GetRow((gridview as GridView).FocusedRowHandle) as iocbke);
            if (iocbke != null && iocbke.TerminalTypeNr == "K-Bus" && iocbke.iomf == "-1;-1")
            {
                e.Cancel = true;
            }
        }

        protected void ioma(object gridview, RowCellCustomDrawEventArgs e)
        {
            GridView view = gridview as GridView;
            iocbke iocbke = (view.GetRow(e.RowHandle) as iocbke);
            if (iocbke != null && iocbke.TerminalTypeNr == "K-Bus" && iocbke.iomf == "-1;-1")
            {
                // Enlarged by one pixel on each side to paint over the grid lines; Handled
                // suppresses the default drawing.
                Rectangle bounds = new Rectangle(e.Bounds.X - 1, e.Bounds.Y - 1, e.Bounds.Width + 2, e.Bounds.Height + 2);
                e.Graphics.FillRectangle(SystemBrushes.Control, bounds);
                e.Handled = true;
            }
        }
    }
