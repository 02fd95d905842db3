/*
 * Shows live diagnostic values for one link device in a user control: eight analog and eight
 * digital read-only text boxes, plus text boxes for the link mode and protocol. ViewSelected must
 * run first, because it stores the link that GetData and CommandReply read. GetData asks the
 * provider for the device mode and retypes the channels to match it. It then registers a batch of
 * requests (the channel constants, then mode, then protocol) and keeps the returned tag.
 * CommandReply accepts only replies with that tag. If the mode or protocol changed it issues a
 * fresh request; otherwise it redraws the text boxes.
 */
using System;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.NewData;
using System.Collections.Generic;

namespace jallaNex
{
	internal class DummyModuleControl : System.Windows.Forms.UserControl, IDiagnosePlugin2, IDiagnosePlugin
	{
        #region Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Holds the digital text boxes in channel order; DisplayChannels indexes this array with
        /// the analog channel index, so it needs at least as many entries as there are analog
        /// channels.
        /// </summary>
        private TextBox[] digitalTBs;
        private TextBox[] analogTBs;
        private TextBox tbAn0;
        private System.Windows.Forms.GroupBox gbAn;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbAn7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbAn6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbAn5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbAn4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbAn3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbAn2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbAn1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbDigital;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbDig7;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbDig6;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbDig5;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbDig4;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox tbDig3;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox tbDig2;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox tbDig1;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox tbDig0;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox tbMode;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox tbProtocol;
        /// <summary>
        /// Stays null until ViewSelected supplies a link; while it is null or empty, GetData does
        /// nothing.
        /// </summary>
        protected FOBLinkCopy fOB_Link;
        /// <summary>
        /// Holds the last protocol reported in a reply; it decides whether DisplayChannels shows
        /// values, dashes or blanks.
        /// </summary>
        protected FobLinkProtocolEnum parentProtocol;
        protected CommonDiagnoseFunctions m_generalFunctions;
        

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Owned components are released only on an explicit dispose, not from the finalizer
            // path.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DummyModuleControl));
            this.tbAn0 = new System.Windows.Forms.TextBox();
            this.gbAn = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbAn7 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbAn6 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbAn5 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbAn4 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbAn3 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbAn2 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbAn1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gbDigital = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbDig7 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbDig6 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbDig5 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbDig4 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tbDig3 = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.tbDig2 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.tbDig1 = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.tbDig0 = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.tbMode = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tbProtocol = new System.Windows.Forms.TextBox();
            this.gbAn.SuspendLayout();
            this.gbDigital.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbAn0
            // 
            resources.ApplyResources(this.tbAn0, "tbAn0");
            this.tbAn0.Name = "tbAn0";
            this.tbAn0.ReadOnly = true;
            // 
            // gbAn
            // 
            this.gbAn.Controls.Add(this.label7);
            this.gbAn.Controls.Add(this.tbAn7);
            this.gbAn.Controls.Add(this.label8);
            this.gbAn.Controls.Add(this.tbAn6);
            this.gbAn.Controls.Add(this.label5);
            this.gbAn.Controls.Add(this.tbAn5);
            this.gbAn.Controls.Add(this.label6);
            this.gbAn.Controls.Add(this.tbAn4);
            this.gbAn.Controls.Add(this.label3);
            this.gbAn.Controls.Add(this.tbAn3);
            this.gbAn.Controls.Add(this.label4);
            this.gbAn.Controls.Add(this.tbAn2);
            this.gbAn.Controls.Add(this.label2);
            this.gbAn.Controls.Add(this.tbAn1);
            this.gbAn.Controls.Add(this.label1);
            this.gbAn.Controls.Add(this.tbAn0);
            resources.ApplyResources(this.gbAn, "groupBox1");
            this.gbAn.Name = "groupBox1";
            this.gbAn.TabStop = false;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbAn7
            // 
            resources.ApplyResources(this.tbAn7, "tbAn7");
            this.tbAn7.Name = "tbAn7";
            this.tbAn7.ReadOnly = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tbAn6
            // 
            resources.ApplyResources(this.tbAn6, "tbAn6");
            this.tbAn6.Name = "tbAn6";
            this.tbAn6.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbAn5
            // 
            resources.ApplyResources(this.tbAn5, "tbAn5");
            this.tbAn5.Name = "tbAn5";
            this.tbAn5.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbAn4
            // 
            resources.ApplyResources(this.tbAn4, "tbAn4");
            this.tbAn4.Name = "tbAn4";
            this.tbAn4.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbAn3
            // 
            resources.ApplyResources(this.tbAn3, "tbAn3");
            this.tbAn3.Name = "tbAn3";
            this.tbAn3.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbAn2
            // 
            resources.ApplyResources(this.tbAn2, "tbAn2");
            this.tbAn2.Name = "tbAn2";
            this.tbAn2.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbAn1
            // 
            resources.ApplyResources(this.tbAn1, "tbAn1");
            this.tbAn1.Name = "tbAn1";
            this.tbAn1.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // gbDigital
            // 
            this.gbDigital.Controls.Add(this.label9);
            this.gbDigital.Controls.Add(this.tbDig7);
            this.gbDigital.Controls.Add(this.label10);
            this.gbDigital.Controls.Add(this.tbDig6);
            this.gbDigital.Controls.Add(this.label11);
            this.gbDigital.Controls.Add(this.tbDig5);
            this.gbDigital.Controls.Add(this.label12);
            this.gbDigital.Controls.Add(this.tbDig4);
            this.gbDigital.Controls.Add(this.label13);
            this.gbDigital.Controls.Add(this.tbDig3);
            this.gbDigital.Controls.Add(this.label14);
            this.gbDigital.Controls.Add(this.tbDig2);
            this.gbDigital.Controls.Add(this.label15);
            this.gbDigital.Controls.Add(this.tbDig1);
            this.gbDigital.Controls.Add(this.label16);
            this.gbDigital.Controls.Add(this.tbDig0);
            resources.ApplyResources(this.gbDigital, "groupBox2");
            this.gbDigital.Name = "groupBox2";
            this.gbDigital.TabStop = false;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tbDig7
            // 
            resources.ApplyResources(this.tbDig7, "tbDig7");
            this.tbDig7.Name = "tbDig7";
            this.tbDig7.ReadOnly = true;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // tbDig6
            // 
            resources.ApplyResources(this.tbDig6, "tbDig6");
            this.tbDig6.Name = "tbDig6";
            this.tbDig6.ReadOnly = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // tbDig5
            // 
            resources.ApplyResources(this.tbDig5, "tbDig5");
            this.tbDig5.Name = "tbDig5";
            this.tbDig5.ReadOnly = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // tbDig4
            // 
            resources.ApplyResources(this.tbDig4, "tbDig4");
            this.tbDig4.Name = "tbDig4";
            this.tbDig4.ReadOnly = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // tbDig3
            // 
            resources.ApplyResources(this.tbDig3, "tbDig3");
            this.tbDig3.Name = "tbDig3";
            this.tbDig3.ReadOnly = true;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // tbDig2
            // 
            resources.ApplyResources(this.tbDig2, "tbDig2");
            this.tbDig2.Name = "tbDig2";
            this.tbDig2.ReadOnly = true;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // tbDig1
            // 
            resources.ApplyResources(this.tbDig1, "tbDig1");
            this.tbDig1.Name = "tbDig1";
            this.tbDig1.ReadOnly = true;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // tbDig0
            // 
            resources.ApplyResources(this.tbDig0, "tbDig0");
            this.tbDig0.Name = "tbDig0";
            this.tbDig0.ReadOnly = true;
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // tbMode
            // 
            resources.ApplyResources(this.tbMode, "tbMode");
            this.tbMode.Name = "tbMode";
            this.tbMode.ReadOnly = true;
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // tbProtocol
            // 
            resources.ApplyResources(this.tbProtocol, "tbProtocol");
            this.tbProtocol.Name = "tbProtocol";
            this.tbProtocol.ReadOnly = true;
            // 
            // DummyModuleControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label18);
            this.Controls.Add(this.tbProtocol);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.gbAn);
            this.Controls.Add(this.gbDigital);
            this.Controls.Add(this.tbMode);
            this.Name = "DummyModuleControl";
            this.gbAn.ResumeLayout(false);
            this.gbAn.PerformLayout();
            this.gbDigital.ResumeLayout(false);
            this.gbDigital.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion        
		#endregion

        /// <summary>
        /// Holds -1 until GetData registers requests; CommandReply ignores every reply whose tag
        /// differs.
        /// </summary>
        protected int lastCommandTag = -1;
        /// <summary>
        /// Stays at integer until the device reports a nonzero mode.
        /// </summary>
        protected FobLinkModeEnum parentMode = FobLinkModeEnum.fmInteger;

        public DummyModuleControl()
		{
            InitializeComponent();
            // Array position equals channel number, so channel i is written to analogTBs[i] and
            // digitalTBs[i].
            analogTBs = new TextBox[] { tbAn0, tbAn1, tbAn2, tbAn3, tbAn4, tbAn5, tbAn6, tbAn7 };
            digitalTBs = new TextBox[] { tbDig0, tbDig1, tbDig2, tbDig3, tbDig4, tbDig5, tbDig6, tbDig7 };
            m_generalFunctions = new CommonDiagnoseFunctions();
		}

        #region IDiagnosePlugin Members

        public virtual void GetData(IDiagnoseProvider diagProvider)
        {
            if (fOB_Link == null || fOB_Link.IsEmpty())
                return;

            try
            {
                // Only the first link entry is queried and displayed.
                qualelia.IoConfiguration.PhysId physId = fOB_Link.Links[0].id;
                DiagnoseRequest req = new DiagnoseRequest();
                req.RequestType = DiagnoseRequestType.GetLinkMode_Device;
                req.Id = (int)physId;
                // Reads the mode synchronously; the provider must also implement
                // IDiagnoseProvider3, and if it does not, the cast throws and the catch below ends
                // the call.
                int val = (int)((IDiagnoseProvider3)diagProvider).DoCommandEx(DiagCommandType.GetSetting, req);
                // A zero result means no mode was reported, so the previous parentMode is kept.
                if (val != 0)
                    parentMode = (FobLinkModeEnum)val;

                // Maps mode to channel data type: fmReal gives dtFloat, fmS5Real gives
                // dtShortReal, and anything else gives dtInteger.
                DataType dataType = DataType.dtInteger;
                if (parentMode == FobLinkModeEnum.fmReal)
                    dataType = DataType.dtFloat;
                else if (parentMode == FobLinkModeEnum.fmS5Real)
                    dataType = DataType.dtShortReal;

                // set all analog channels to correct type
                foreach (FOBLinkChannelCopy chan in fOB_Link.Links[0].channels)
                    chan.CopyType = dataType;
                // Writes the mode to the hardware link object as well as to the link entry below.
                if (fOB_Link.Links[0].link as FOBLinkHardCopy != null)
                    ((FOBLinkHardCopy)fOB_Link.Links[0].link).Mode = parentMode;
                ((FOBLink)(object)fOB_Link.Links[0]).Mode = parentMode;

                // Runs after the retyping so that the shown channels match the new data type.
                fOB_Link.UpdateShownChannels();

                List<DiagnoseRequest> reqs = new List<DiagnoseRequest>();
                // The order matters: constant requests come first, then the mode request, then the
                // protocol request, so CommandReply finds mode and protocol at the last two reply
                // positions.
                m_generalFunctions.AddConstantRequests(fOB_Link, DiagnoseValueKind.Current, reqs, null);
                reqs.Add(req);

                DiagnoseRequest protocol = new DiagnoseRequest();
                protocol.RequestType = DiagnoseRequestType.GetLinkProtocol;
                protocol.Id = (int)physId;
                reqs.Add(protocol);
                // Stores the tag of this batch, so replies to any earlier batch are dropped from
                // now on.
                this.lastCommandTag = diagProvider.SetRequests(reqs.ToArray(), 250);
            }
            catch (System.Exception ex)
            {
                // Failures are swallowed, and lastCommandTag keeps its previous value.
                ex.ToString();
            }
        }

        public virtual void CommandReply(string treeNodeFullPath, int tag, object[] values)
        {
            // Drops replies to superseded request batches.
            if (tag != this.lastCommandTag)
                return;

            // Passes the whole reply to the shared helper first, which holds the channel values
            // that DisplayChannels later reads.
            m_generalFunctions.Update(values);
            bool modeChanged = false;
            // mode
            qualelia.IoConfiguration.FobLinkModeEnum mode = (qualelia.IoConfiguration.FobLinkModeEnum)(int)values[values.Length - 2];
            if (mode != FobLinkModeEnum.fmNone)
            {
                // Only a hardware link copy records the mode; for other link kinds, a mode change
                // does not trigger a new request.
                FOBLinkHardCopy hw = this.fOB_Link.Links[0].link as FOBLinkHardCopy;
                if (hw != null)
                    if (hw.Mode != mode)
                    {
                        hw.Mode = mode;
                        this.parentMode = mode;
                        modeChanged = true;
                    }
            }

            // protocol
            FobLinkProtocolEnum protocol = (qualelia.IoConfiguration.FobLinkProtocolEnum)(int)values[values.Length - 1];
            FOBLinkPlugin plugin = this.fOB_Link.Links[0].link as FOBLinkPlugin;
            // A protocol change is applied only to a plugin link and only when the device reported
            // a known protocol that differs from the current one.
            if (plugin != null && protocol != FobLinkProtocolEnum.unknown && protocol != plugin.Protocol)
            {
                plugin.Protocol = protocol;
                this.parentProtocol = plugin.Protocol;
                modeChanged = true;
            }
            else
                this.parentProtocol = protocol;

            // A changed mode or protocol changes channel types, so the requests are rebuilt;
            // otherwise the boxes are refreshed unless the control is being torn down.
            if (modeChanged)
                DisplayPlugin();
            else if (!this.Disposing)
                DisplayChannels();
        }

        protected void DisplayChannels()
        {
            // The analog count drives the loops below, so the digital array and both text box
            // arrays must be at least that long.
            FOBLinkChannelCopy[] analogChannels = this.fOB_Link.Links[0].channels;
            DigitalFOBChannel[] digitalChannels = this.fOB_Link.Links[0].digitals;
            // channels not transferred with this protocol
            if (this.parentProtocol == FobLinkProtocolEnum.m2Mbit
                && (fOB_Link.Links[0].id.Position % 8) > 3)
            {
                for (int i = 0; i < analogChannels.Length; i++)
                {
                    TBHelper.Update(this.analogTBs[i], "-");
                    TBHelper.Update(this.digitalTBs[i], "-");
                }
            }
            else if (this.parentProtocol == FobLinkProtocolEnum.unknown)
            {
                for (int i = 0; i < analogChannels.Length; i++)
                {
                    TBHelper.Update(this.analogTBs[i], "");
                    TBHelper.Update(this.digitalTBs[i], "");
                }
            }
            else
            {
                // show the current channel values
                for (int i = 0; i < analogChannels.Length; i++)
                {
                    TBHelper.Update(this.analogTBs[i], analogChannels[i].CurrentValue);
                    TBHelper.Update(this.digitalTBs[i], digitalChannels[i].CurrentValue);
                }
            }
            // Any mode other than real or S5 real, fmNone included, is shown as integer.
            switch (parentMode)
            {
                case FobLinkModeEnum.fmReal: TBHelper.Update(tbMode, "real"); break;
                case FobLinkModeEnum.fmS5Real: TBHelper.Update(tbMode, "S5 real"); break;
                default: TBHelper.Update(tbMode, "integer"); break;
            }
            switch (parentProtocol)
            {
                case qualelia.IoConfiguration.FobLinkProtocolEnum.m2Mbit: TBHelper.Update(tbProtocol, "2 Mbit"); break;
                case qualelia.IoConfiguration.FobLinkProtocolEnum.m3_3Mbit: TBHelper.Update(tbProtocol, "3.3 Mbit"); break;
                case qualelia.IoConfiguration.FobLinkProtocolEnum.m5Mbit: TBHelper.Update(tbProtocol, "5 Mbit"); break;
                case qualelia.IoConfiguration.FobLinkProtocolEnum.m32Mbit: TBHelper.Update(tbProtocol, "32 Mbit"); break;
                default: TBHelper.Update(tbProtocol, "?"); break;
            }
        }

        protected void DisplayPlugin()
        {
            // Clears every registered request before GetData registers the new batch; without a
            // provider, nothing is refreshed.
            IDiagnoseProvider diagProvider = DiagnoseAccessPoint.LocalDiagAccessPoint.GetDiagProvider(false);
            if (diagProvider != null)
            {
                diagProvider.ClearRequests();
                this.GetData(diagProvider);
            }
        }

        /// <summary>
        /// Left empty; selecting a configuration causes no action here.
        /// </summary>
        public virtual void ConfigurationSelected()
        {
        }
        #endregion

        #region IDiagnosePlugin2 Members

        /// <summary>
        /// The item takes precedence over the owner; if neither is a link copy, the field becomes
        /// null and GetData stops early.
        /// </summary>
        public virtual void ViewSelected(object item, object owner)
        {
            FOBLinkCopy fobLink = null;
            if (item is FOBLinkCopy)
                fobLink = (FOBLinkCopy)item;
            else if (owner is FOBLinkCopy)
                fobLink = (FOBLinkCopy)owner;

            this.fOB_Link = fobLink;
        }

        #endregion
    }
}
