/*
 * Property page that binds a dividing ML configuration to signal selectors. Connect loads the
 * configuration's coil and length signals and its Enable value into the selectors. UpdateValues
 * writes them back unless the page was connected read-only. Connect must run first, because
 * UpdateValues, CheckConfiguration and FlashEnable all work on the _ML_config it stores. After
 * loading, a change to Enable is written straight into the configuration and passed to Helper.
 * FlashEnable toggles Enable between its two fixed entries, Always and Never.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.Data;
using qualelia.Logging;
using qualelia.Processing;
using qualelia.Utility;
using qualelia.Client;
using System.Text;
using cytaRio.Shared.Gui.Controls.Tree;
using qualelia.Server;
using cytaRio.Shared.Gui.Controls.LevelConfiguration;
using qualelia.Server.Archiver;
using qualelia.View.Utility;

namespace DeviceTasks.LevelConfiguration
{
    class MLDividingPreProperties : UserControl, ILevelConfigurationSettings, ITextBoxProvider
    {
        #region Variables

        protected SignalSelector CoilId, CoilIdOut, L_Out, Enable;

        /// <summary>
        /// Set by Connect and null until then, which is why ConfigurationName checks it.
        /// </summary>
        protected MLDividingConfiguration _ML_config;
        /// <summary>
        /// Copied from disablePage in Connect; when true, UpdateValues returns without touching the
        /// configuration.
        /// </summary>
        protected bool _readOnly = false;
        /// <summary>
        /// suppresses the Enable change handler while the configuration is loaded
        /// </summary>
        private bool _suppressEvents = false;
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Label lbEnable;
        protected System.Windows.Forms.Label lbEntryLength;
        protected System.Windows.Forms.Label lbExitCoil;
        protected System.Windows.Forms.Label lbEntryCoil;
        protected System.Windows.Forms.TextBox tbName;
        protected System.Windows.Forms.Label label5;
        protected System.Windows.Forms.Label label9;
        protected System.Windows.Forms.Label label8;
        protected System.Windows.Forms.Label label7;
        protected System.Windows.Forms.Label label6;

        #endregion

        public MLDividingPreProperties()
        {
            InitializeComponent();

            // Init CoilID Selector 
            CoilId = SignalSelector.Create(lbEntryCoil, SignalTreeFilter.StringSignals, true, null);
            CoilIdOut = SignalSelector.Create(lbExitCoil, SignalTreeFilter.StringSignals, true, null);
            L_Out = SignalSelector.Create(lbEntryLength, SignalTreeFilter.StringSignals, true, null);

            // Init Enable Selector
            Enable = SignalSelector.Create(lbEnable, SignalTreeFilter.BoolAndNumbers, false, null);

            // Besides the signals from the tree, Enable offers two fixed entries keyed by
            // CompactNr; FlashEnable toggles only between these two.
            Enable.Add(MLConfiguration.AlwaysEnable.CompactNr, qualelia.Localizer.GetString("strAlways"), StyleId.EnableAlways);
            Enable.Add(MLConfiguration.NeverEnable.CompactNr, qualelia.Localizer.GetString("strNever"), StyleId.EnableNever);            

            // Only Enable gets a change handler; the coil and length selectors are read back only
            // when UpdateValues runs.
            Enable.ValueChanged += new CustomCombo.ValueChangedHandler(CheckConfiguration);
        }

        public virtual void Connect(LevelConfigurationNode config, bool disablePage)
        {
            _readOnly = disablePage;
            CoilId.Tree = config.Tree;
            CoilIdOut.Tree = config.Tree;
            L_Out.Tree = config.Tree;
            Enable.Tree = config.Tree;

            _ML_config = config.ArchiverConfiguration as MLDividingConfiguration;

            CoilId.Value = _ML_config.CoilId;
            CoilIdOut.Value = _ML_config.CoilIdOut;
            L_Out.Value = _ML_config.L_Out;

            // Without this, setting Enable.Value below would reach CheckConfiguration and write
            // and propagate the value while it is merely being loaded.
            _suppressEvents = true;

            // if MLDividing is the last, the Enable should be fixed to Always
            QdrLevelConfiguration qdrLevel = config.Owner.QdrLevel;
            // When IsMLLast says this ML counts as last, Enable shows Always and is locked
            // whatever the stored value is, even on an editable page.
            if (MLStandardProperties.IsMLLast(_ML_config, qdrLevel))
            {
                Enable.Value = MLConfiguration.AlwaysEnable;
                Enable.Enabled = false;
            }
            else
            {
                Enable.Value = _ML_config.Enable;
                Enable.Enabled = !disablePage;
            }

            _suppressEvents = false;

            CoilId.Enabled = !disablePage;
            CoilIdOut.Enabled = !disablePage;
            L_Out.Enabled = !disablePage;           
        }

        public virtual void UpdateValues()
        {
            if (_readOnly)
                return;

            _ML_config.CoilId = CoilId.Value;
            _ML_config.CoilIdOut = CoilIdOut.Value;
            // The single length selector feeds both L_In and L_Out, so after a save the two fields
            // hold the same signal.
            _ML_config.L_In = L_Out.Value;
            _ML_config.L_Out = L_Out.Value;

            // For an ML that counts as last, this stores Always, because Connect forced the
            // selector to that entry.
            _ML_config.Enable = Enable.Value;            
        }

        public Control UserControl { get { return this; } }
        
        public TextBox TextBox { get{ return tbName; } }
        public string ConfigurationName 
        {
            get 
            {
                // Returns null before Connect; the setter likewise ignores a name until a
                // configuration is attached.
                return _ML_config == null ? null : _ML_config.Name; 
            } 
            set 
            {
                if (_ML_config != null)
                    _ML_config.Name = value;
            }
        }

        #region Event Handler

        void CheckConfiguration(object sender, CustomCombo.EventArgsValueChanged ev)
        {
            
            // True only while Connect loads the Enable value.
            if (_suppressEvents)
                return;
            _ML_config.Enable = Enable.Value;
            Helper.Instance.PropageMLConfigurationChanges(_ML_config);
        }        


        #endregion

        public void FlashEnable()
        {
            // Nothing happens when Enable is locked, either because the page is read-only or
            // because the ML counts as last.
            if (Enable.Enabled == false)
                return;

            // Only the two fixed entries toggle; a signal chosen from the tree matches neither
            // branch and is left unchanged.
            if (Enable.Value == MLConfiguration.AlwaysEnable)
            {
                Enable.Value = MLConfiguration.NeverEnable;
            }
            else if (Enable.Value == MLConfiguration.NeverEnable)
            {
                Enable.Value = MLConfiguration.AlwaysEnable;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MLDividingPreProperties));
            this.lbEnable = new System.Windows.Forms.Label();
            this.lbEntryLength = new System.Windows.Forms.Label();
            this.lbExitCoil = new System.Windows.Forms.Label();
            this.lbEntryCoil = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbEnable
            // 
            resources.ApplyResources(this.lbEnable, "lbEnable");
            this.lbEnable.Name = "lbEnable";
            // 
            // lbEntryLength
            // 
            resources.ApplyResources(this.lbEntryLength, "lbEntryLength");
            this.lbEntryLength.Name = "lbEntryLength";
            // 
            // lbExitCoil
            // 
            resources.ApplyResources(this.lbExitCoil, "lbExitCoil");
            this.lbExitCoil.Name = "lbExitCoil";
            // 
            // lbEntryCoil
            // 
            resources.ApplyResources(this.lbEntryCoil, "lbEntryCoil");
            this.lbEntryCoil.Name = "lbEntryCoil";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbEnable);
            this.Controls.Add(this.lbEntryLength);
            this.Controls.Add(this.lbExitCoil);
            this.Controls.Add(this.lbEntryCoil);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Name = "MLDividingProperties";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }



}
