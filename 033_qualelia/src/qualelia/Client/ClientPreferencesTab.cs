/*
 * Passes hj and a new ControlAdapter built around it to RegisterControl.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using qualelia.HD.Common;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Client.ViewUtilities;
using qualelia.Logging;
using qualelia.Data;
using qualelia.Utility;
using qualelia.Client.Settings;
using qualelia.View.Utility;
using qualelia.IoConfiguration;
using qualeliaHdView;
using qualelia.Licensing.Common;
using cytaRio.Shared.Gui.Controls.Tree;



namespace qualelia.Client
{
	public class ClientPreferencesTab : System.Windows.Forms.UserControl, View.IViewPreferencesNode
	{
        /// <summary>
        /// Child pages of this node; nothing in this class adds to the list, so the page has no
        /// sub-pages of its own.
        /// </summary>
        private List<View.IViewPreferencesNode> nodes = new List<View.IViewPreferencesNode>();
        public ClientPreferencesTab(ClientInstanceControl control)
		{
            // m_control must be set before FillStartupLayoutCB runs, because that method reads
            // m_control.m_app.
            this.m_control = control;
            InitializeComponent();
            // The signal tree helper is bound to cbSelectedLayoutSignalDummy. Its IoConfig is set
            // up in InitPref and handed back to the application in UpdatePreferences.
            this.m_sigTree = SignalTreeHelper.FillHdTreeView(cbSelectedLayoutSignalDummy, SignalTreeFilter.All, true, null, 53);
            // This must run after InitializeComponent has created cbStartupLayout. The combo is
            // filled only once, when the page is built.
            FillStartupLayoutCB();
        }

        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientPreferencesTab));
            this.ckAutoClose = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btEnableMsg = new System.Windows.Forms.Button();
            this.spAutoCloseTime = new System.Windows.Forms.NumericUpDown();
            this.spChannelBufferSize = new qualelia.View.Utility.ImmediateNumericUpDown();
            this.spTextChannelBufferSize = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cbSelectedLayoutSignalDummy = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.rbSignalDefault = new System.Windows.Forms.RadioButton();
            this.rbSignalComment1 = new System.Windows.Forms.RadioButton();
            this.rbSignalComment2 = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.cbHdSignalServer = new System.Windows.Forms.CheckBox();
            this.cbHdSignalStore = new System.Windows.Forms.CheckBox();
            this.rbLicSrcHd = new System.Windows.Forms.RadioButton();
            this.rbLicSrcPda = new System.Windows.Forms.RadioButton();
            this.rbLicSrcNone = new System.Windows.Forms.RadioButton();
            this.label9 = new System.Windows.Forms.Label();
            this.pnlSignalNames = new System.Windows.Forms.Panel();
            this.pnlLicenses = new System.Windows.Forms.Panel();
            this.ckOneInstance = new System.Windows.Forms.CheckBox();
            this.tbSizeOfAll = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.cbStartupLayout = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.btResetClient = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.spAutoCloseTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spChannelBufferSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spTextChannelBufferSize)).BeginInit();
            this.pnlSignalNames.SuspendLayout();
            this.pnlLicenses.SuspendLayout();
            this.SuspendLayout();
            // 
            // ckAutoClose
            // 
            resources.ApplyResources(this.ckAutoClose, "ckAutoClose");
            this.ckAutoClose.Name = "ckAutoClose";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btEnableMsg
            // 
            resources.ApplyResources(this.btEnableMsg, "btEnableMsg");
            this.btEnableMsg.Name = "btEnableMsg";
            this.btEnableMsg.Click += new System.EventHandler(this.OnBtEnableMessagesClick);
            // 
            // spAutoCloseTime
            // 
            resources.ApplyResources(this.spAutoCloseTime, "spAutoCloseTime");
            this.spAutoCloseTime.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.spAutoCloseTime.Name = "spAutoCloseTime";
            this.spAutoCloseTime.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // spChannelBufferSize
            // 
            resources.ApplyResources(this.spChannelBufferSize, "spChannelBufferSize");
            this.spChannelBufferSize.Increment = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spChannelBufferSize.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.spChannelBufferSize.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spChannelBufferSize.Name = "spChannelBufferSize";
            this.spChannelBufferSize.Value = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.spChannelBufferSize.ValueChanged += new System.EventHandler(this.OnChannelBufferSizeValueChanged);
            // 
            // spTextChannelBufferSize
            // 
            resources.ApplyResources(this.spTextChannelBufferSize, "spTextChannelBufferSize");
            this.spTextChannelBufferSize.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spTextChannelBufferSize.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spTextChannelBufferSize.Name = "spTextChannelBufferSize";
            this.spTextChannelBufferSize.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cbSelectedLayoutSignalDummy
            // 
            resources.ApplyResources(this.cbSelectedLayoutSignalDummy, "cbSelectedLayoutSignalDummy");
            this.cbSelectedLayoutSignalDummy.FormattingEnabled = true;
            this.cbSelectedLayoutSignalDummy.Name = "cbSelectedLayoutSignalDummy";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // rbSignalDefault
            // 
            resources.ApplyResources(this.rbSignalDefault, "rbSignalDefault");
            this.rbSignalDefault.Name = "rbSignalDefault";
            this.rbSignalDefault.TabStop = true;
            this.rbSignalDefault.UseVisualStyleBackColor = true;
            // 
            // rbSignalComment1
            // 
            resources.ApplyResources(this.rbSignalComment1, "rbSignalComment1");
            this.rbSignalComment1.Name = "rbSignalComment1";
            this.rbSignalComment1.TabStop = true;
            this.rbSignalComment1.UseVisualStyleBackColor = true;
            // 
            // rbSignalComment2
            // 
            resources.ApplyResources(this.rbSignalComment2, "rbSignalComment2");
            this.rbSignalComment2.Name = "rbSignalComment2";
            this.rbSignalComment2.TabStop = true;
            this.rbSignalComment2.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // cbHdSignalServer
            // 
            resources.ApplyResources(this.cbHdSignalServer, "cbHdSignalServer");
            this.cbHdSignalServer.Name = "cbHdSignalServer";
            this.cbHdSignalServer.UseVisualStyleBackColor = true;
            // 
            // cbHdSignalStore
            // 
            resources.ApplyResources(this.cbHdSignalStore, "cbHdSignalStore");
            this.cbHdSignalStore.Name = "cbHdSignalStore";
            this.cbHdSignalStore.UseVisualStyleBackColor = true;
            // 
            // rbLicSrcHd
            // 
            resources.ApplyResources(this.rbLicSrcHd, "rbLicSrcHd");
            this.rbLicSrcHd.Name = "rbLicSrcHd";
            this.rbLicSrcHd.TabStop = true;
            this.rbLicSrcHd.UseVisualStyleBackColor = true;
            // 
            // rbLicSrcPda
            // 
            resources.ApplyResources(this.rbLicSrcPda, "rbLicSrcPda");
            this.rbLicSrcPda.Name = "rbLicSrcPda";
            this.rbLicSrcPda.TabStop = true;
            this.rbLicSrcPda.UseVisualStyleBackColor = true;
            // 
            // rbLicSrcNone
            // 
            resources.ApplyResources(this.rbLicSrcNone, "rbLicSrcNone");
            this.rbLicSrcNone.Name = "rbLicSrcNone";
            this.rbLicSrcNone.TabStop = true;
            this.rbLicSrcNone.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // pnlSignalNames
            // 
            resources.ApplyResources(this.pnlSignalNames, "pnlSignalNames");
            this.pnlSignalNames.Controls.Add(this.rbSignalDefault);
            this.pnlSignalNames.Controls.Add(this.rbSignalComment1);
            this.pnlSignalNames.Controls.Add(this.rbSignalComment2);
            this.pnlSignalNames.Name = "pnlSignalNames";
            // 
            // pnlLicenses
            // 
            resources.ApplyResources(this.pnlLicenses, "pnlLicenses");
            this.pnlLicenses.Controls.Add(this.rbLicSrcNone);
            this.pnlLicenses.Controls.Add(this.rbLicSrcPda);
            this.pnlLicenses.Controls.Add(this.rbLicSrcHd);
            this.pnlLicenses.Name = "pnlLicenses";
            // 
            // ckOneInstance
            // 
            resources.ApplyResources(this.ckOneInstance, "ckOneInstance");
            this.ckOneInstance.Name = "ckOneInstance";
            this.ckOneInstance.UseVisualStyleBackColor = true;
            // 
            // tbSizeOfAll
            // 
            resources.ApplyResources(this.tbSizeOfAll, "tbSizeOfAll");
            this.tbSizeOfAll.Name = "tbSizeOfAll";
            this.tbSizeOfAll.ReadOnly = true;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // cbStartupLayout
            // 
            resources.ApplyResources(this.cbStartupLayout, "cbStartupLayout");
            this.cbStartupLayout.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbStartupLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStartupLayout.FormattingEnabled = true;
            this.cbStartupLayout.Name = "cbStartupLayout";
            this.cbStartupLayout.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnDrawStartupComboItem);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // btResetClient
            // 
            resources.ApplyResources(this.btResetClient, "btResetClient");
            this.btResetClient.Name = "btResetClient";
            this.btResetClient.Click += new System.EventHandler(this.OnBtResetClientClick);
            // 
            // ClientPreferencesTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label12);
            this.Controls.Add(this.cbStartupLayout);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.tbSizeOfAll);
            this.Controls.Add(this.ckOneInstance);
            this.Controls.Add(this.pnlLicenses);
            this.Controls.Add(this.pnlSignalNames);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.cbHdSignalStore);
            this.Controls.Add(this.cbHdSignalServer);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cbSelectedLayoutSignalDummy);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.spTextChannelBufferSize);
            this.Controls.Add(this.spChannelBufferSize);
            this.Controls.Add(this.spAutoCloseTime);
            this.Controls.Add(this.btResetClient);
            this.Controls.Add(this.btEnableMsg);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ckAutoClose);
            this.Name = "ClientPreferencesTab";
            ((System.ComponentModel.ISupportInitialize)(this.spAutoCloseTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spChannelBufferSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spTextChannelBufferSize)).EndInit();
            this.pnlSignalNames.ResumeLayout(false);
            this.pnlSignalNames.PerformLayout();
            this.pnlLicenses.ResumeLayout(false);
            this.pnlLicenses.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion


        private void OnBtEnableMessagesClick(object sender, EventArgs e)
        {
            try
            {
                // Removing the whole MessageBoxes subtree brings back the message boxes stored
                // there. Any exception, such as the key not existing, is only logged.
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\QUALELIA\cytaRio\Client\MessageBoxes");
            }
            catch (Exception ex)
            {
                qualeliaLogger.Log(Level.Exception, "Error enabling messageboxes: " + ex.ToString());
            }
        }        

        private void OnBtResetClientClick(object sender, EventArgs e)
        {
            try
            {
                // Button2 (No) is the default button, so pressing Enter cancels the reset.
                if (MessageBox.Show(this, Client.Properties.Resources.ResetClient, this.btResetClient.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return;

                //reset client registry settings
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\QUALELIA\cytaRio");
                // If the first deletion throws, this deletion and the restart are skipped, and the
                // error is logged.
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\QUALELIA\qualeliaQPanel");
                m_control.RestartClient(true);
                // Setting DialogResult closes the modal preferences dialog without applying its
                // values over the settings that were just reset.
                ParentForm.DialogResult = DialogResult.Cancel; 
            }
            catch (Exception ex)
            {
                qualeliaLogger.Log(Level.Exception, "Error resetting client settings: " + ex.ToString());
            }
        }

        #region IViewPreferencesNode Members

        public void InitPref()
        {
            
            // An AutoCloseTimeout of 0 means auto-close is off. A negative value means it is on
            // with a zero delay and is shown as 0. When auto-close is off, the spinner shows the
            // default of 20.
            ckAutoClose.Checked = ClientInstance.AutoCloseTimeout != 0;
            if (ckAutoClose.Checked)
                spAutoCloseTime.Value = (decimal)(ClientInstance.AutoCloseTimeout < 0 ? 0 : ClientInstance.AutoCloseTimeout);
            else
                spAutoCloseTime.Value = 20;

            ckOneInstance.Checked = ClientInstance.IsSingleInstance;
            // NumericUpDown throws if Value is outside Minimum..Maximum, so the stored sizes must
            // lie in 10000–100000000 (channel) and 10–10000 (text). This assignment can raise
            // ValueChanged and run the estimate before the call at the end.
            spChannelBufferSize.Value = (decimal)ClientInstance.ChannelBufferSize;
            spTextChannelBufferSize.Value = (decimal)ClientInstance.TextChannelBufferSize;

            // With no server connection at startup the helper has no configuration. It then takes
            // the application's configuration, or an empty module/group set if that is null too.
            if(m_sigTree.IoConfig == null) //when server is disconnected at start
            {
                m_sigTree.IoConfig = m_control.m_app.IoConfiguration;

                if (m_sigTree.IoConfig == null)
                {
                    m_sigTree.IoConfig = new CIoConfig(new CModule[0], new CGroup[0]);
                }
            }

            m_sigTree.IoConfig = m_control.m_app.IoConfiguration;
            if (string.IsNullOrEmpty(ClientInstance.SelectedLayout))
                cbStartupLayout.SelectedItem = m_dummyStartupLayout;
            else
            {
                FilenameValueObject obj = m_control.m_app.GetLayoutForStartUp(ClientInstance.SelectedLayout);
                // The stored layout name is not among the available layouts. A placeholder built
                // from that name is used so the setting stays visible.
                if (obj == null)
                {
                    // The placeholder is inserted once for each distinct name and reused when the
                    // name is the same, so repeated InitPref calls don't add duplicates.
                    if (m_dummyLayout == null || m_dummyLayout.ChannelIo != ClientInstance.SelectedLayout)
                    {
                        m_dummyLayout = new FilenameValueObject(ClientInstance.SelectedLayout);
                        cbStartupLayout.Items.Insert(1, m_dummyLayout);
                    }
                    cbStartupLayout.SelectedItem = m_dummyLayout;
                }
                else
                    cbStartupLayout.SelectedItem = obj;
            }

            rbSignalDefault.Checked = ClientInstance.SignalNameOption == SignalNameMode.Default;
            rbSignalComment1.Checked = ClientInstance.SignalNameOption == SignalNameMode.Comment1;
            rbSignalComment2.Checked = ClientInstance.SignalNameOption == SignalNameMode.Comment2;

            // Server and Store are separate flags, so both boxes, one, or neither can be checked.
            cbHdSignalServer.Checked = ((ClientInstance.HdSignalNameOption & HdSignalNameOptions.Server) == HdSignalNameOptions.Server);
            cbHdSignalStore.Checked = ((ClientInstance.HdSignalNameOption & HdSignalNameOptions.Store) == HdSignalNameOptions.Store);

            rbLicSrcNone.Checked = ClientInstance.LicenseSource == LicenseSource.None;
            rbLicSrcPda.Checked = ClientInstance.LicenseSource == LicenseSource.Pda;
            rbLicSrcHd.Checked = ClientInstance.LicenseSource == LicenseSource.Hd;

            // This explicit call covers the case where the spinner value did not change and
            // ValueChanged never fired.
            UpdateEstimatedBufferSize();
        }

        public void UpdatePreferences()
        {
            // This is the reverse of the InitPref mapping. A spinner at 0 with the box checked is
            // stored as -1, so it is not read back as "off". Example: checked with 0 gives -1;
            // unchecked gives 0; checked with 45 gives 45.
            int val = Convert.ToInt32(spAutoCloseTime.Value);
            if (ckAutoClose.Checked)
                ClientInstance.AutoCloseTimeout = val == 0 ? -1 : val;
            else
                ClientInstance.AutoCloseTimeout = 0;

            bool restartNeeded = false;
            // A restart is offered only when single-instance mode is switched on. Switching it off
            // saves the setting without prompting.
            if (ClientInstance.IsSingleInstance != ckOneInstance.Checked)
            {
                ClientInstance.IsSingleInstance = ckOneInstance.Checked;
                restartNeeded = ckOneInstance.Checked;
            }
            bool bufferWarning = false;
            // Both conversions fit in an int, because the spinner maxima are 100000000 and 10000.
            int i = Convert.ToInt32(spChannelBufferSize.Value);
            if (i != ClientInstance.ChannelBufferSize)
            {
                ClientInstance.ChannelBufferSize = i;
                bufferWarning = true;
            }
            i = Convert.ToInt32(spTextChannelBufferSize.Value);
            if (i != ClientInstance.TextChannelBufferSize)
            {
                ClientInstance.TextChannelBufferSize = i;
                bufferWarning = true;
            }

            // Old values are kept so that signal naming is refreshed only when the mode or the
            // flags actually change.
            SignalNameMode oldMode = ClientInstance.SignalNameOption;
            if (rbSignalDefault.Checked)
                ClientInstance.SignalNameOption = SignalNameMode.Default;
            else if (rbSignalComment1.Checked)
                ClientInstance.SignalNameOption = SignalNameMode.Comment1;
            else if (rbSignalComment2.Checked)
                ClientInstance.SignalNameOption = SignalNameMode.Comment2;

            HdSignalNameOptions oldOption = ClientInstance.HdSignalNameOption;
            // The flags are rebuilt from None: Server is assigned, then Store is ORed in. Example:
            // both checked gives Server|Store.
            ClientInstance.HdSignalNameOption = HdSignalNameOptions.None;
            if (cbHdSignalServer.Checked)
                ClientInstance.HdSignalNameOption = HdSignalNameOptions.Server;

            if (cbHdSignalStore.Checked)
                ClientInstance.HdSignalNameOption |= HdSignalNameOptions.Store;

            //LicenseSource
            LicenseSource oldLicenseSource = ClientInstance.LicenseSource;
            // If no license radio button is checked, this falls through to None.
            if (rbLicSrcPda.Checked)
                ClientInstance.LicenseSource = LicenseSource.Pda;
            else if (rbLicSrcHd.Checked)
                ClientInstance.LicenseSource = LicenseSource.Hd;
            else
                ClientInstance.LicenseSource = LicenseSource.None;

            ClientInstance.Save();

            // The single-instance prompt takes precedence. When it is shown, the buffer prompt is
            // not shown even if the buffer sizes changed.
            if (restartNeeded)
            {
                if (MessageBox.Show(qualelia.Client.MultiLanguage.Language.FindString("OneInstanceRestartWarning"), qualelia.Client.MultiLanguage.Language.FindString("OneInstanceChange"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    m_control.RestartClient(false);
            }
            else if (bufferWarning && MessageBox.Show(qualelia.Client.MultiLanguage.Language.FindString("BufferSizeRestartWarning"), qualelia.Client.MultiLanguage.Language.FindString("BufferSizeChange"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                m_control.RestartClient(false);

            
            // Hands the helper's configuration (possibly the empty fallback from InitPref) back to
            // the application.
            m_control.m_app.IoConfiguration = m_sigTree.IoConfig;


            // Both the "no startup layout" entry and an empty selection are stored as an empty
            // string. Any other item, including the placeholder, stores its ChannelIo.
            if (cbStartupLayout.SelectedItem == null || cbStartupLayout.SelectedItem == m_dummyStartupLayout)
                ClientInstance.SelectedLayout = "";
            else
                ClientInstance.SelectedLayout = ((FilenameValueObject)cbStartupLayout.SelectedItem).ChannelIo;  

            if (oldMode != ClientInstance.SignalNameOption || oldOption != ClientInstance.HdSignalNameOption)
                m_control.UpdateSignalNaming();

            if (oldLicenseSource != ClientInstance.LicenseSource)
            {
                // Both the previous and the new source are passed so the application can switch
                // from one to the other.
                m_control.m_app.SetLicenseSource(oldLicenseSource, ClientInstance.LicenseSource);
            }

        }
        #endregion

        #region IViewPreferencesNode Members

        public string NodeName
        {
            get { return qualelia.Client.MultiLanguage.Language.FindString("General"); }
        }

        public Image NodeImage
        {
            
            get { return qualelia.IoConfiguration.SignalTreeImageList.List.Images[26]; }
        }

        public Control PreferencesControl
        {
            get { return this; }
        }

        /// <summary>
        /// The same list instance is returned on every call.
        /// </summary>
        public List<qualelia.Client.View.IViewPreferencesNode> Nodes
        {
            get { return nodes; }
        }
        #endregion

        #region EstimatedBufferSize.Update

        void UpdateEstimatedBufferSize()
        {
            double factor, estSize;

            // The baseline buffer size and the total recorded size are captured only on the first
            // call, while the factor is still 0. Later changes to ChannelBufferSize don't move the
            // baseline. The total is 0 when there is no connection manager or no statistics are
            // returned.
            if (m_buffSizeAnalogFactor == 0)
            {
                m_buffSizeAnalogFactor = ClientInstance.ChannelBufferSize;
                RecordedChannelStats stats = null;
                m_control.m_connectMngr?.GetRecordedChannels(null, null, out stats);
                m_buffSizeTotalDb = stats != null ? stats.TotalSize : 0L;
            }

            int analogBufferSize = NumericUpDownHelper.GetIntValue(spChannelBufferSize);


            // The estimate scales the recorded total by spinner/baseline and divides by 1024*1024.
            // Example: baseline 100000, spinner 200000, total 1073741824 gives 2048.0. That is
            // orange on 64-bit and red on 32-bit.
            factor = analogBufferSize;
            factor /= m_buffSizeAnalogFactor;
            factor /= 1024 * 1024;

            estSize = m_buffSizeTotalDb * factor;

            tbSizeOfAll.Text = estSize.ToString("f1");

            // The warning thresholds are 2000/3000 on a 64-bit OS and half of that (1000/1500)
            // otherwise.
            if (Environment.Is64BitOperatingSystem)
            {
                if (estSize > 3000)
                    TBHelper.UpdateBackColor(tbSizeOfAll, Color.Red);
                else if (estSize > 2000)
                    TBHelper.UpdateBackColor(tbSizeOfAll, Color.Orange);
                else
                    TBHelper.UpdateBackColor(tbSizeOfAll, SystemColors.Control);
            }
            else
            {
                if (estSize > 1500)
                    TBHelper.UpdateBackColor(tbSizeOfAll, Color.Red);
                else if (estSize > 1000)
                    TBHelper.UpdateBackColor(tbSizeOfAll, Color.Orange);
                else
                    TBHelper.UpdateBackColor(tbSizeOfAll, SystemColors.Control);
            }
        }

        /// <summary>
        /// Keeps the estimate in step while the user edits the spinner.
        /// </summary>
        private void OnChannelBufferSizeValueChanged(object sender, EventArgs e)
        {
            UpdateEstimatedBufferSize();
        }

        #endregion

        private void FillStartupLayoutCB()
        {
            // This entry is always at index 0. InitPref selects it when no startup layout is
            // stored, and UpdatePreferences maps it back to an empty string.
            m_dummyStartupLayout = new FilenameValueObject(MultiLanguage.Language.FindString("NoStartupLayout"));
            cbStartupLayout.Items.Add(m_dummyStartupLayout);
            cbStartupLayout.Items.AddRange(m_control.m_app.AvailableLayouts.ToArray());
        }

        private void OnDrawStartupComboItem(object sender, DrawItemEventArgs e)
        {
            int num = cbStartupLayout.Items.Count;
            // The skipped leading entries are the "no startup layout" entry, plus the placeholder
            // at index 1 when one exists. Example: with a placeholder, item 2 is drawn as layout 0
            // and item 0 gets index -2.
            int offset = m_dummyLayout == null ? 1 : 2;
            if (e.Index >= 0 && e.Index < num)
                ((FilenameValueObject)cbStartupLayout.Items[e.Index]).Draw(e, e.Index - offset, num);
        }

        private qualelia.View.Utility.SignalTreeHelper m_sigTree;
        private CheckBox ckAutoClose;
        private Label label1;
        private Button btEnableMsg;
        private NumericUpDown spAutoCloseTime;
        private qualelia.View.Utility.ImmediateNumericUpDown spChannelBufferSize;
        private NumericUpDown spTextChannelBufferSize;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private ComboBox cbSelectedLayoutSignalDummy;
        private Label label6;
        private Label label7;
        private RadioButton rbSignalDefault;
        private RadioButton rbSignalComment1;
        private RadioButton rbSignalComment2;
        private Label label8;
        private CheckBox cbHdSignalServer;
        private CheckBox cbHdSignalStore;
        private RadioButton rbLicSrcHd;
        private RadioButton rbLicSrcPda;
        private RadioButton rbLicSrcNone;
        private Label label9;
        private Panel pnlSignalNames;
        private Panel pnlLicenses;
        private CheckBox ckOneInstance;
        private TextBox tbSizeOfAll;
        private Label label10;
        private Label label11;
        private ComboBox cbStartupLayout;
        private Label label12;
        private Button btResetClient;
        private System.ComponentModel.Container components;
        qualelia.Client.ClientInstanceControl m_control;
        /// <summary>
        /// A value of 0 means the baseline has not been captured yet.
        /// </summary>
        int m_buffSizeAnalogFactor = 0;
        long m_buffSizeTotalDb = 0;
        /// <summary>
        /// The first field is the permanent "no startup layout" entry. The second is the
        /// placeholder for an unavailable stored layout; it is null until one is needed.
        /// </summary>
        FilenameValueObject m_dummyStartupLayout = null, m_dummyLayout = null;
    }
}
