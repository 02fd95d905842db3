/*
 * Property page for a standard ML configuration. Connect loads the coil signal, the entry and exit
 * length signals, the estimated elongation and the Enable value into the controls. UpdateValues
 * writes them back unless the page was connected read-only. IsMLLast decides whether Enable is
 * locked to Always, and the dividing page calls it too. After loading, a change to Enable goes
 * straight into the configuration and is passed to Helper. Changing the entry length also moves
 * the exit length when the two held the same signal.
 */
using System;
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
    class MLStandardProperties : UserControl, ILevelConfigurationSettings, ITextBoxProvider
    {
        #region Variables

        protected SignalSelector CoilId, L_In, L_Out, Enable;

        /// <summary>
        /// Set by Connect; ConfigurationName returns null and ignores writes while it is still
        /// null.
        /// </summary>
        protected MLConfiguration _ML_config;
        protected bool _readOnly = false;
        /// <summary>
        /// suppresses the Enable change handler while the configuration is loaded
        /// </summary>
        private bool _suppressEvents = false;
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Label lbElongationPercent;
        protected System.Windows.Forms.NumericUpDown spElong;
        protected System.Windows.Forms.Label label10;
        protected System.Windows.Forms.Label lbExitLength;
        protected System.Windows.Forms.Label lbEntryLength;
        protected System.Windows.Forms.Label lbEnable;
        protected System.Windows.Forms.Label lbCoilID;
        protected System.Windows.Forms.TextBox tbName;
        protected System.Windows.Forms.Label label5;
        protected System.Windows.Forms.Label label9;
        protected System.Windows.Forms.Label label8;
        protected System.Windows.Forms.Label label7;
        protected System.Windows.Forms.Label label6;

        #endregion

        public MLStandardProperties()
        {
            InitializeComponent();

            // Init CoilID Selector 
            CoilId = SignalSelector.Create(lbCoilID, SignalTreeFilter.StringSignals, true, null);
            L_In = SignalSelector.Create(lbEntryLength, SignalTreeFilter.StringSignals, true, null);
            // Makes L_Out follow L_In while both hold the same signal; see L_In_ValueChanged.
            L_In.ValueChanged += new CustomCombo.ValueChangedHandler(L_In_ValueChanged);
            L_Out = SignalSelector.Create(lbExitLength, SignalTreeFilter.StringSignals, true, null);

            // Init Enable Selector
            Enable = SignalSelector.Create(lbEnable, SignalTreeFilter.BoolAndNumbers, false, null);

            Enable.Add(MLConfiguration.AlwaysEnable.CompactNr, qualelia.Localizer.GetString("strAlways"), StyleId.EnableAlways);
            Enable.Add(MLConfiguration.NeverEnable.CompactNr, qualelia.Localizer.GetString("strNever"), StyleId.EnableNever);

           
            // Only Enable changes are pushed to the configuration right away; every other control
            // is read back by UpdateValues.
            Enable.ValueChanged += new CustomCombo.ValueChangedHandler(CheckConfiguration);
        }

        public virtual void Connect(LevelConfigurationNode config, bool disablePage)
        {
            _readOnly = disablePage;
            // The signal tree is attached only on the first Connect; later calls keep the tree of
            // the first node, even if another node is passed in.
            if (CoilId.Tree == null)
            {
                CoilId.Tree = config.Tree;
                L_In.Tree = config.Tree;
                L_Out.Tree = config.Tree;
                Enable.Tree = config.Tree;
            }
            _ML_config = config.ArchiverConfiguration as MLConfiguration;

            CoilId.Value = _ML_config.CoilId;
            // Loading L_In can run L_In_ValueChanged. The next two lines then set L_Out and the
            // elongation from the configuration, overwriting anything that handler changed.
            L_In.Value = _ML_config.L_In;
            L_Out.Value = _ML_config.L_Out;
            // NumericUpDown throws ArgumentOutOfRangeException for a value outside its Minimum and
            // Maximum (Maximum is 10000), so the stored elongation must lie within that range.
            spElong.Value = _ML_config.EstimatedElongation;

            // Keeps CheckConfiguration from writing and propagating the Enable value while it is
            // only being loaded.
            _suppressEvents = true;

            // if MLStandard is the last, the Enable should be fixed to Always
            QdrLevelConfiguration qdrLevel = config.Owner.QdrLevel;
            // An ML that counts as last shows Always and stays locked, even when the page is
            // editable.
            if (IsMLLast(_ML_config, qdrLevel))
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
            L_In.Enabled = !disablePage;
            L_Out.Enabled = !disablePage;
            spElong.Enabled = !disablePage;
        }

        public virtual void UpdateValues()
        {
            // On a read-only page nothing is written back, not even the fixed Always for a last
            // ML.
            if (_readOnly)
                return;

            _ML_config.CoilId = CoilId.Value;
            _ML_config.L_In = L_In.Value;
            _ML_config.L_Out = L_Out.Value;
            _ML_config.Enable = Enable.Value;
            // Convert.ToInt32 rounds a decimal to the nearest integer, with halves going to the
            // even neighbour, so 2.5 is saved as 2 and 3.5 as 4.
            _ML_config.EstimatedElongation = Convert.ToInt32(spElong.Value);            
        }

        public Control UserControl { get { return this; } }
        
        public TextBox TextBox { get{ return tbName; } }
        public string ConfigurationName 
        {
            get 
            {
                return _ML_config == null ? null : _ML_config.Name; 
            } 
            set 
            {
                if (_ML_config != null)
                    _ML_config.Name = value;
            }
        }

        /// <summary>
        /// true if the ML is the last one of the level or the first one that is not a PreWelder
        /// </summary>
        internal static bool IsMLLast(MLConfiguration ml, QdrLevelConfiguration qdrLevel)
        {
            // Expects a non-empty MLs list, and the last entry always counts. Example: for
            // [PreWelder A, Standard B, Standard C], C returns true here, B returns true from the
            // loop, and A returns false.
            if (qdrLevel.MLs[qdrLevel.MLs.Count - 1] == ml)
                return true;

            // Finds the first entry that is not a PreWelder and answers whether that entry is ml;
            // PreWelders ahead of it are skipped.
            for (int i = 0; i < qdrLevel.MLs.Count; i++)
            {
                if (!(qdrLevel.MLs[i] is MLPreWelderConfiguration))
                    return qdrLevel.MLs[i] == ml;
            }
            // Reached only when every entry is a PreWelder and ml is not the last one.
            return false;
        }

        #region Event Handler

        void CheckConfiguration(object sender, CustomCombo.EventArgsValueChanged ev)
        {
            
            if (_suppressEvents)
                return;
            _ML_config.Enable = Enable.Value;
            Helper.Instance.PropageMLConfigurationChanges(_ML_config);
        }

        void L_In_ValueChanged(object sender, CustomCombo.EventArgsValueChanged e)
        {
            // e.OldValue is L_In's value before the change, so L_Out follows only while it
            // equalled L_In, and an exit length chosen separately stays. When L_Out follows, the
            // elongation is reset to 0.
            if (((CustomCombo)L_Out).Value == e.OldValue)
            {
                L_Out.Value = L_In.Value;
                spElong.Value = 0;
            }
        }


        #endregion

        public void FlashEnable()
        {
            // A locked Enable is never toggled, whether it is locked by a read-only page or
            // because the ML counts as last.
            if (Enable.Enabled == false)
                return;

            // Only the fixed Always and Never entries toggle; a signal value is left as it is.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MLStandardProperties));
            this.lbElongationPercent = new System.Windows.Forms.Label();
            this.spElong = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.lbExitLength = new System.Windows.Forms.Label();
            this.lbEntryLength = new System.Windows.Forms.Label();
            this.lbEnable = new System.Windows.Forms.Label();
            this.lbCoilID = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.spElong)).BeginInit();
            this.SuspendLayout();
            // 
            // lbElongationPercent
            // 
            resources.ApplyResources(this.lbElongationPercent, "lbElongationPercent");
            this.lbElongationPercent.Name = "lbElongationPercent";
            // 
            // spElong
            // 
            resources.ApplyResources(this.spElong, "spElong");
            this.spElong.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spElong.Name = "spElong";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // lbExitLength
            // 
            resources.ApplyResources(this.lbExitLength, "lbExitLength");
            this.lbExitLength.Name = "lbExitLength";
            // 
            // lbEntryLength
            // 
            resources.ApplyResources(this.lbEntryLength, "lbEntryLength");
            this.lbEntryLength.Name = "lbEntryLength";
            // 
            // lbEnable
            // 
            resources.ApplyResources(this.lbEnable, "lbEnable");
            this.lbEnable.Name = "lbEnable";
            // 
            // lbCoilID
            // 
            resources.ApplyResources(this.lbCoilID, "lbCoilID");
            this.lbCoilID.Name = "lbCoilID";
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
            this.Controls.Add(this.lbElongationPercent);
            this.Controls.Add(this.spElong);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.lbExitLength);
            this.Controls.Add(this.lbEntryLength);
            this.Controls.Add(this.lbEnable);
            this.Controls.Add(this.lbCoilID);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Name = "MLStandardProperties";
            ((System.ComponentModel.ISupportInitialize)(this.spElong)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }



}
