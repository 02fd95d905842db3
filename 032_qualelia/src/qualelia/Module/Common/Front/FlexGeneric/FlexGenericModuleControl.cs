/*
 * Lets the user pull a flex module's signal list from the device and shows live values for the
 * configured signals. UpdateSignalGrid copies current values from the IO configuration module's
 * link signals onto the device configuration's signals. A signal only takes a value when the
 * global id, the unit and the combined name all match. Clicking the link sends an empty
 * Configuration request to the device and feeds the returned XML into the node's IO signals. It
 * then refreshes the preview and, outside the iQ550Isolated context, offers to save that XML to a
 * file. The state shared through the base class is devConfig, m_IoConfigModule and
 * m_TotalLoadType.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace qualelia.Module.Common.Front.FlexGeneric
{
    class FlexGenericModuleControl : ModuleControlBase
    {
        /// <summary>
        /// Designer container; it is disposed only when Dispose is called with disposing true.
        /// </summary>
        private IContainer components;

        public FlexGenericModuleControl() : base(true) { InitializeComponent(); }

        protected override void Dispose(bool disposing)
        { if (disposing && (components != null)) { components.Dispose(); } base.Dispose(disposing); }

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.gbMain.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spData)).BeginInit();
            this.xpageSignals.SuspendLayout();
            this.xpageSummary.SuspendLayout();
            this.pnlSignals.SuspendLayout();
            this.SuspendLayout();
            // 
            // FlexGenericModuleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "FlexGenericModuleControl";
            this.gbMain.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spData)).EndInit();
            this.xpageSignals.ResumeLayout(false);
            this.xpageSummary.ResumeLayout(false);
            this.pnlSignals.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion


        public override void RetranslateUi(object sender, object data)
        {
            base.RetranslateUi(sender, data);
            btSeparateConfig.Text = LocalizationHelper.Translate("DPMSReadConfig");
            // The link area covers the whole translated text, so it has to be set after Text
            // because its length depends on it.
            btSeparateConfig.LinkArea = new LinkArea(0, btSeparateConfig.Text.Length);
            // Values are copied again after retranslation, because matching depends on the display
            // names.
            UpdateSignalGrid();
        }

        protected bool IsInModuleContext
        {
            // True only when an IO configuration module exists and its type is iQ550Isolated; in
            // that case the save-to-file prompt in the link handler is skipped.
            get { return m_IoConfigModule != null && m_IoConfigModule.Type == IoConfiguration.ModuleType.iQ550Isolated; }
        }

        protected override void CreatePassport()
        {
            m_passport = new FlexGenericModulePassport(this);
        }

        protected override void UpdateSignalGrid()
        {
            // ignore dpms slot
            int dpmsIgnore = m_TotalLoadType == TotalLoadType.PadusFlex ? 1 : 0;
            // PadusFlex reads link index 1 and every other load type reads index 0. If either side
            // has too few links, for example PadusFlex with a single link, the method returns and
            // leaves the values unchanged.
            if (dpmsIgnore >= devConfig.Links.Length || dpmsIgnore >= m_IoConfigModule.Links.Length) { return; }
            // Pass 0 handles the inputs and pass 1 the outputs; both sides always use the same
            // direction and the same link index.
            for (int l = 0; l < 2; l++)
            {
                qualelia.Module.Common.IoNode.SignalInfo[] cvout;
                if (l != 0)
                    cvout = devConfig.Links[dpmsIgnore].Outputs;
                else
                    cvout = devConfig.Links[dpmsIgnore].Inputs;
                qualelia.Module.Common.IoNode.SignalInfo[] cvPasp;
                if (l != 0)
                    cvPasp = m_IoConfigModule.Links[dpmsIgnore].Outputs;
                else
                    cvPasp = m_IoConfigModule.Links[dpmsIgnore].Inputs;
                foreach (var signal in cvout)
                {
                    bool found = false;
                    SignalId id = signal.Id;
                    foreach (var pasp in cvPasp)
                    {
                        if (pasp.GlobalId == id)
                        {
                            // The stored name must equal display name, a space, then name;
                            // DisplayName "Temp" and Name "T1" give "Temp T1", and a null
                            // DisplayName gives " T1". On a mismatch the loop stops with found
                            // still false.
                            if (pasp.Unit != signal.Unit || (pasp.Name != (signal.DisplayName ?? "") + " " + signal.Name))
                                break; // assume that is other module
                            signal.CurrentValue = pasp.CurrentValue;
                            found = true;
                            break;
                        }
                    }
                    // Signals with no matching id, unit and name get NaN instead of keeping a
                    // stale value.
                    if (!found)
                        signal.CurrentValue = double.NaN;
                }
            }
        }

        protected override void btSeparateConfig_LinkClicked(object sender, EventArgs e)
        {
            IDiagnoseProvider3 provider = MainForm.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider3;
            // Only a provider that implements IDiagnoseProvider3 can send the request; otherwise
            // the click does nothing.
            if (provider == null) { return; }

            // The wait cursor covers the whole exchange, including the early returns inside the
            // try.
            using (new Utility.WaitCursor())
            {
                try
                {
                    ModuleIoNode moduleIoNode = devConfig as ModuleIoNode;
                    // Nodes that are not ModuleIoNode return quietly, without any message.
                    if (moduleIoNode == null) { return; }
                    // The port is 62100 plus the module's index in its system, so index 2 uses
                    // 62102. The call waits up to 10 seconds with the send flag false.
                    SendXmlFileArgs sendArgs = new SendXmlFileArgs(moduleIoNode.ParentSystem.IpAddress, 62100 + moduleIoNode.IndexInSystem, "<?xml version=\"1.0\" encoding=\"utf-8\" ?><Configuration />", TimeSpan.FromSeconds(10), false);
                    string xml = provider.DoCommandEx(DiagCommandType.SendXmlFile, sendArgs) as string;
                    // An empty reply ends the handler without the success message and without
                    // changing the signals.
                    if (string.IsNullOrEmpty(xml))
                    {
                        return; // should not happen...
                    }

                    XmlDocument xmlNew = new XmlDocument();
                    // Malformed XML throws here and is handled by the outer catch, before any
                    // signal is updated.
                    xmlNew.LoadXml(xml);

                    // update config signals
                    moduleIoNode.UpdateIoSignals(xmlNew);

                    // update signal grid
                    UpdatePreview();

                    if (!IsInModuleContext)
                    {
                        // The prompt defaults to the second button, No, so pressing Enter does not
                        // save.
                        DialogResult dr = MessageBox.Show(MainForm.Instance, LocalizationHelper.Translate("SaveFlexConfigToFile"), btSeparateConfig.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (dr == DialogResult.Yes)
                        {
                            SaveFileDialog sfd = new SaveFileDialog();
                            sfd.DefaultExt = ".xml";
                            sfd.OverwritePrompt = true;
                            if (sfd.ShowDialog(MainForm.Instance) == DialogResult.OK)
                            {
                                try
                                {
                                    File.WriteAllText(sfd.FileName, xml);
                                }
                                catch (Exception ex)
                                {
                                    // A failed write is reported but does not stop the success
                                    // message that follows.
                                    MessageBox.Show(MainForm.Instance, ex.Message, btSeparateConfig.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            sfd.Dispose();
                        }
                    }

                    MessageBox.Show(LocalizationHelper.Translate("UpdateSignalsOk"));
                }
                catch (Exception ex)
                {
                    // The full exception text goes to the debug log, while the user only sees its
                    // message.
                    Logging.qualeliaLogger.DebugFormat("Error updating signals for module {0}: {1}", devConfig.Name, ex.ToString());
                    System.Windows.Forms.MessageBox.Show(MainForm.Instance, ex.Message, btSeparateConfig.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
