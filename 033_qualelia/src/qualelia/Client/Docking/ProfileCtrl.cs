/*
 * Edits the timing, filtering and compression settings of an archiver Profile through Windows
 * Forms controls. The constructor binds each numeric field's Enabled state to its radio button or
 * check box. As a result, the absolute timebase, relative factor and compression precision can
 * only be edited while their option is chosen. In batch mode the compression controls are hidden.
 * ProfileToUI copies a profile into the controls and UIToProfile writes them back; the absolute
 * timebase is shown in milliseconds but stored in 100 ns ticks.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using qualelia.Controls;
using qualelia.Utility;
using qualelia.Plugins;


using qualelia.Client;
using qualelia.Server.Archiver;
namespace qualelia.Client.Docking
{
    public class ProfileCtrl : System.Windows.Forms.UserControl, IsSaveableProfile
    {
		private System.Windows.Forms.CheckBox ckCompression;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel pnlFilter;
		private System.Windows.Forms.RadioButton rbMax;
		private System.Windows.Forms.RadioButton rbMin;
		private System.Windows.Forms.RadioButton rbAverage;
		private System.Windows.Forms.RadioButton rbNone;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton rbAbsTB;
		private System.Windows.Forms.RadioButton rbOrigTB;
	    private System.Windows.Forms.NumericUpDown spAbsTimebase;
        private System.Windows.Forms.NumericUpDown spComprPrec;
        private NumericUpDown spRelTimebase;
        private RadioButton rbRelTB;
        private Label label3;


    	/// <summary> 
		/// Required designer variable.
		/// </summary>
    	private Container components;

        public ProfileCtrl() : this(false)
        {
        }

        /// <summary>
        /// bBatch only hides the compression controls. ProfileToUI and UIToProfile still read and
        /// write them.
        /// </summary>
        public ProfileCtrl(bool bBatch)
    	{
			InitializeComponent();
		
			// These bindings need the controls that InitializeComponent creates. They keep each
			// field's Enabled in step with its option's Checked as the user switches options.
			spAbsTimebase.DataBindings.Add("Enabled", rbAbsTB, "Checked");
            spRelTimebase.DataBindings.Add("Enabled", rbRelTB, "Checked");
            spComprPrec.DataBindings.Add("Enabled", ckCompression, "Checked");

            if (bBatch)
            {
                ckCompression.Visible = false;
                spComprPrec.Visible = false;
            }
        }

        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileCtrl));
            this.spComprPrec = new System.Windows.Forms.NumericUpDown();
            this.spAbsTimebase = new System.Windows.Forms.NumericUpDown();
            this.ckCompression = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.rbMax = new System.Windows.Forms.RadioButton();
            this.rbMin = new System.Windows.Forms.RadioButton();
            this.rbAverage = new System.Windows.Forms.RadioButton();
            this.rbNone = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.rbAbsTB = new System.Windows.Forms.RadioButton();
            this.rbOrigTB = new System.Windows.Forms.RadioButton();
            this.spRelTimebase = new System.Windows.Forms.NumericUpDown();
            this.rbRelTB = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.spComprPrec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spAbsTimebase)).BeginInit();
            this.pnlFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spRelTimebase)).BeginInit();
            this.SuspendLayout();
            // 
            // spComprPrec
            // 
            this.spComprPrec.DecimalPlaces = 3;
            this.spComprPrec.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            resources.ApplyResources(this.spComprPrec, "spComprPrec");
            this.spComprPrec.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.spComprPrec.Name = "spComprPrec";
            // 
            // spAbsTimebase
            // 
            this.spAbsTimebase.DecimalPlaces = 3;
            resources.ApplyResources(this.spAbsTimebase, "spAbsTimebase");
            this.spAbsTimebase.Maximum = new decimal(new int[] {
            214748,
            0,
            0,
            0});
            this.spAbsTimebase.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spAbsTimebase.Name = "spAbsTimebase";
            this.spAbsTimebase.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // ckCompression
            // 
            resources.ApplyResources(this.ckCompression, "ckCompression");
            this.ckCompression.Name = "ckCompression";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pnlFilter
            // 
            resources.ApplyResources(this.pnlFilter, "pnlFilter");
            this.pnlFilter.Controls.Add(this.rbMax);
            this.pnlFilter.Controls.Add(this.rbMin);
            this.pnlFilter.Controls.Add(this.rbAverage);
            this.pnlFilter.Controls.Add(this.rbNone);
            this.pnlFilter.Controls.Add(this.label2);
            this.pnlFilter.Name = "pnlFilter";
            // 
            // rbMax
            // 
            resources.ApplyResources(this.rbMax, "rbMax");
            this.rbMax.Name = "rbMax";
            // 
            // rbMin
            // 
            resources.ApplyResources(this.rbMin, "rbMin");
            this.rbMin.Name = "rbMin";
            // 
            // rbAverage
            // 
            resources.ApplyResources(this.rbAverage, "rbAverage");
            this.rbAverage.Name = "rbAverage";
            // 
            // rbNone
            // 
            resources.ApplyResources(this.rbNone, "rbNone");
            this.rbNone.Name = "rbNone";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // rbAbsTB
            // 
            resources.ApplyResources(this.rbAbsTB, "rbAbsTB");
            this.rbAbsTB.Name = "rbAbsTB";
            // 
            // rbOrigTB
            // 
            resources.ApplyResources(this.rbOrigTB, "rbOrigTB");
            this.rbOrigTB.Checked = true;
            this.rbOrigTB.Name = "rbOrigTB";
            this.rbOrigTB.TabStop = true;
            // 
            // spRelTimebase
            // 
            resources.ApplyResources(this.spRelTimebase, "spRelTimebase");
            this.spRelTimebase.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.spRelTimebase.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.spRelTimebase.Name = "spRelTimebase";
            this.spRelTimebase.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // rbRelTB
            // 
            resources.ApplyResources(this.rbRelTB, "rbRelTB");
            this.rbRelTB.Name = "rbRelTB";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ProfileCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spRelTimebase);
            this.Controls.Add(this.rbRelTB);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.spComprPrec);
            this.Controls.Add(this.spAbsTimebase);
            this.Controls.Add(this.rbOrigTB);
            this.Controls.Add(this.ckCompression);
            this.Controls.Add(this.rbAbsTB);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pnlFilter);
            this.Name = "ProfileCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.spComprPrec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spAbsTimebase)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spRelTimebase)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region IsSaveableProfile Members
        public void ProfileToUI(Profile profile)
        {
            if (profile == null)
                return;
                        
            //TIMING
            this.rbOrigTB.Checked = profile.TimeMode == TimingMode.Original;
            // Each button gets its own comparison, so one of the three is checked for a known
            // mode; a value outside the three leaves none checked.
            this.rbAbsTB.Checked = profile.TimeMode == TimingMode.Absolute;
            this.rbRelTB.Checked = profile.TimeMode == TimingMode.Relative;

            // Ticks are divided by 10000 to get milliseconds, then clamped into the field's range.
            // For example, 25000 ticks shows 2.5, and an out-of-range value shows the nearest
            // limit instead of making the Value setter throw.
            this.spAbsTimebase.Value = Math.Min(spAbsTimebase.Maximum, Math.Max(this.spAbsTimebase.Minimum, (decimal)(((double)profile.Timebase) / 10000.0))); //from 100 ns ticks to ms

            NumericUpDownHelper.SetIntValue(spRelTimebase, profile.RelativeTimeFactor);

            //FILTERING
            switch (profile.FilterMode)
            {
                // A FilterMode outside these four cases leaves the filter buttons as they were.
                case FilteringMode.None:
                    this.rbNone.Checked = true;
                    break;
                case FilteringMode.Min:
                    this.rbMin.Checked = true;
                    break;
                case FilteringMode.Max:
                    this.rbMax.Checked = true;
                    break;
                case FilteringMode.Average:
                    this.rbAverage.Checked = true;
                    break;
            }

            this.ckCompression.Checked = profile.Compression;
            this.spComprPrec.Value = (decimal) profile.Precision;
        }

        /// <summary>
        /// Only a checked option is written, so if no timing or filter button is checked, TimeMode
        /// or FilterMode keeps its previous value.
        /// </summary>
        public void UIToProfile(Profile profile)
        {
            if (profile == null)
                return;

            //TIMING
            if(this.rbOrigTB.Checked)
                profile.TimeMode = TimingMode.Original;
            else if(this.rbAbsTB.Checked)
                profile.TimeMode = TimingMode.Absolute;
            else if (this.rbRelTB.Checked)
                profile.TimeMode = TimingMode.Relative;

            // ms back to 100 ns ticks: 2.5 ms gives 25000. Rounded, so 1.001 ms gives 10010.
            profile.Timebase = (int) Math.Round(Convert.ToDouble(this.spAbsTimebase.Value) * 10000.0);//from ms to 100 ns ticks
            profile.RelativeTimeFactor = NumericUpDownHelper.GetIntValue(spRelTimebase);
            //FILTERING
            if (this.rbNone.Checked)
                profile.FilterMode = FilteringMode.None;
            else if (this.rbMin.Checked)
                profile.FilterMode = FilteringMode.Min;
            else if (this.rbMax.Checked)
                profile.FilterMode = FilteringMode.Max;
            else if (this.rbAverage.Checked)
                profile.FilterMode = FilteringMode.Average;

            profile.Compression = this.ckCompression.Checked;
            // Precision and the timebase are written even while their fields are disabled, so the
            // profile gets whatever the fields last held.
            profile.Precision = Convert.ToDouble(this.spComprPrec.Value);
        }
        #endregion
    }




}
