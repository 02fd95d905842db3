/*
 * Edits an archiver Profile that can be time-based, length-based or both, each with its own filter
 * mode, plus compression. The constructor binds the Enabled state of the time panel, the length
 * panel and the numeric fields to their check boxes and radio buttons. The two CheckedChanged
 * handlers keep at least one of time-based and length-based checked. ProfileToUI fills the
 * controls from a profile, showing the timebase in milliseconds rather than 100 ns ticks and the
 * length base divided by 1000. UIToProfile reverses both conversions.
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
    public class QdrProfileCtrl : System.Windows.Forms.UserControl, IsSaveableProfile
    {
        #region Component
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
        private System.Windows.Forms.Panel pnlLength;
        private System.Windows.Forms.Panel pnlTime;
        private System.Windows.Forms.CheckBox ckTimeBased;
        private System.Windows.Forms.CheckBox ckLengthBased;
        private System.Windows.Forms.Label lbUnitOfLength;
        private System.Windows.Forms.NumericUpDown spComprPrec;
        private System.Windows.Forms.NumericUpDown spLength;
        private System.Windows.Forms.NumericUpDown spAbsTimebase;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rbLMax;
        private System.Windows.Forms.RadioButton rbLMin;
        private System.Windows.Forms.RadioButton rbLAverage;
        private System.Windows.Forms.RadioButton rbLNone;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private Label label5;
        private NumericUpDown spRelTimebase;
        private RadioButton rbRelTB;
        private System.ComponentModel.Container components;
        #endregion

        /// <summary>
        /// Unlike ProfileCtrl there is no batch mode, so the compression controls are always shown.
        /// </summary>
        public QdrProfileCtrl()
        {
            InitializeComponent();

            spAbsTimebase.DataBindings.Add("Enabled", rbAbsTB, "Checked");
            spRelTimebase.DataBindings.Add("Enabled", rbRelTB, "Checked");
            spComprPrec.DataBindings.Add("Enabled", ckCompression, "Checked");
            // Clearing ckTimeBased disables every timing and time-filter control inside pnlTime;
            // ckLengthBased does the same for spLength and the length filter group inside
            // pnlLength.
            pnlTime.DataBindings.Add("Enabled", ckTimeBased, "Checked");
            pnlLength.DataBindings.Add("Enabled", ckLengthBased, "Checked");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QdrProfileCtrl));
            this.spComprPrec = new System.Windows.Forms.NumericUpDown();
            this.pnlLength = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbLMax = new System.Windows.Forms.RadioButton();
            this.rbLMin = new System.Windows.Forms.RadioButton();
            this.rbLAverage = new System.Windows.Forms.RadioButton();
            this.rbLNone = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.spLength = new System.Windows.Forms.NumericUpDown();
            this.lbUnitOfLength = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.ckLengthBased = new System.Windows.Forms.CheckBox();
            this.ckTimeBased = new System.Windows.Forms.CheckBox();
            this.pnlTime = new System.Windows.Forms.Panel();
            this.spAbsTimebase = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.rbAbsTB = new System.Windows.Forms.RadioButton();
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.rbMax = new System.Windows.Forms.RadioButton();
            this.rbMin = new System.Windows.Forms.RadioButton();
            this.rbAverage = new System.Windows.Forms.RadioButton();
            this.rbNone = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.rbOrigTB = new System.Windows.Forms.RadioButton();
            this.ckCompression = new System.Windows.Forms.CheckBox();
            this.spRelTimebase = new System.Windows.Forms.NumericUpDown();
            this.rbRelTB = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.spComprPrec)).BeginInit();
            this.pnlLength.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spLength)).BeginInit();
            this.pnlTime.SuspendLayout();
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
            // pnlLength
            // 
            this.pnlLength.Controls.Add(this.panel1);
            this.pnlLength.Controls.Add(this.spLength);
            this.pnlLength.Controls.Add(this.lbUnitOfLength);
            this.pnlLength.Controls.Add(this.label4);
            resources.ApplyResources(this.pnlLength, "pnlLength");
            this.pnlLength.Name = "pnlLength";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbLMax);
            this.panel1.Controls.Add(this.rbLMin);
            this.panel1.Controls.Add(this.rbLAverage);
            this.panel1.Controls.Add(this.rbLNone);
            this.panel1.Controls.Add(this.label3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // rbLMax
            // 
            resources.ApplyResources(this.rbLMax, "rbLMax");
            this.rbLMax.Name = "rbLMax";
            // 
            // rbLMin
            // 
            resources.ApplyResources(this.rbLMin, "rbLMin");
            this.rbLMin.Name = "rbLMin";
            // 
            // rbLAverage
            // 
            resources.ApplyResources(this.rbLAverage, "rbLAverage");
            this.rbLAverage.Name = "rbLAverage";
            // 
            // rbLNone
            // 
            resources.ApplyResources(this.rbLNone, "rbLNone");
            this.rbLNone.Name = "rbLNone";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // spLength
            // 
            this.spLength.DecimalPlaces = 3;
            resources.ApplyResources(this.spLength, "spLength");
            this.spLength.Maximum = new decimal(new int[] {
            214748,
            0,
            0,
            0});
            this.spLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.spLength.Name = "spLength";
            this.spLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lbUnitOfLength
            // 
            resources.ApplyResources(this.lbUnitOfLength, "lbUnitOfLength");
            this.lbUnitOfLength.Name = "lbUnitOfLength";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // ckLengthBased
            // 
            resources.ApplyResources(this.ckLengthBased, "ckLengthBased");
            this.ckLengthBased.Name = "ckLengthBased";
            this.ckLengthBased.CheckedChanged += new System.EventHandler(this.OnLengthBasedChanged);
            // 
            // ckTimeBased
            // 
            resources.ApplyResources(this.ckTimeBased, "ckTimeBased");
            this.ckTimeBased.Name = "ckTimeBased";
            this.ckTimeBased.CheckedChanged += new System.EventHandler(this.OnTimeBasedChanged);
            // 
            // pnlTime
            // 
            this.pnlTime.Controls.Add(this.spRelTimebase);
            this.pnlTime.Controls.Add(this.rbRelTB);
            this.pnlTime.Controls.Add(this.label5);
            this.pnlTime.Controls.Add(this.spAbsTimebase);
            this.pnlTime.Controls.Add(this.label1);
            this.pnlTime.Controls.Add(this.rbAbsTB);
            this.pnlTime.Controls.Add(this.pnlFilter);
            this.pnlTime.Controls.Add(this.rbOrigTB);
            resources.ApplyResources(this.pnlTime, "pnlTime");
            this.pnlTime.Name = "pnlTime";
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // rbAbsTB
            // 
            resources.ApplyResources(this.rbAbsTB, "rbAbsTB");
            this.rbAbsTB.Name = "rbAbsTB";
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.rbMax);
            this.pnlFilter.Controls.Add(this.rbMin);
            this.pnlFilter.Controls.Add(this.rbAverage);
            this.pnlFilter.Controls.Add(this.rbNone);
            this.pnlFilter.Controls.Add(this.label2);
            resources.ApplyResources(this.pnlFilter, "pnlFilter");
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
            // rbOrigTB
            // 
            resources.ApplyResources(this.rbOrigTB, "rbOrigTB");
            this.rbOrigTB.Checked = true;
            this.rbOrigTB.Name = "rbOrigTB";
            this.rbOrigTB.TabStop = true;
            // 
            // ckCompression
            // 
            resources.ApplyResources(this.ckCompression, "ckCompression");
            this.ckCompression.Name = "ckCompression";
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
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // QdrProfileCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spComprPrec);
            this.Controls.Add(this.pnlLength);
            this.Controls.Add(this.ckTimeBased);
            this.Controls.Add(this.ckLengthBased);
            this.Controls.Add(this.ckCompression);
            this.Controls.Add(this.pnlTime);
            this.Name = "QdrProfileCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.spComprPrec)).EndInit();
            this.pnlLength.ResumeLayout(false);
            this.pnlLength.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spLength)).EndInit();
            this.pnlTime.ResumeLayout(false);
            this.pnlTime.PerformLayout();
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

            // The unit label is set on every load from MeasurementUnits.FreeMetersUnit.
            lbUnitOfLength.Text = MeasurementUnits.FreeMetersUnit.UnitSymbol;

            // These assignments raise the CheckedChanged handlers when the value changes. Going
            // from time-only to length-only, clearing ckTimeBased first makes OnTimeBasedChanged
            // check ckLengthBased, which the next line then keeps.
            this.ckTimeBased.Checked = profile.TimeBased;
            this.ckLengthBased.Checked = profile.LengthBased;

            //TIMING
            this.rbOrigTB.Checked = profile.TimeMode == TimingMode.Original;
            this.rbAbsTB.Checked = profile.TimeMode == TimingMode.Absolute;
            this.rbRelTB.Checked = profile.TimeMode == TimingMode.Relative;

            // Same conversion and clamping as in ProfileCtrl: 25000 ticks shows 2.5 ms.
            this.spAbsTimebase.Value = Math.Min(spAbsTimebase.Maximum, Math.Max(this.spAbsTimebase.Minimum, (decimal)(((double)profile.Timebase) / 10000.0))); //from 100 ns ticks to ms

            NumericUpDownHelper.SetIntValue(spRelTimebase, profile.RelativeTimeFactor);

            FilteringMode mode = profile.FilterMode;
            switch (mode)
            {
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
            // Lengthbase is divided by 1000 and clamped into spLength's range, so 1500 shows as
            // 1.5.
            this.spLength.Value = Math.Max(spLength.Minimum, Math.Min(spLength.Maximum, (decimal)(((double)profile.Lengthbase) / 1000)));

            // Length filtering uses its own radio group in panel1, separate from the time filter
            // group in pnlFilter.
            switch (profile.LengthFilterMode)
            {
                case FilteringMode.None:
                    this.rbLNone.Checked = true;
                    break;
                case FilteringMode.Min:
                    this.rbLMin.Checked = true;
                    break;
                case FilteringMode.Max:
                    this.rbLMax.Checked = true;
                    break;
                case FilteringMode.Average:
                    this.rbLAverage.Checked = true;
                    break;
            }
 
            this.ckCompression.Checked = profile.Compression;
            this.spComprPrec.Value = (decimal) profile.Precision;
        }

        /// <summary>
        /// Every setting is written whether or not its panel is enabled, so a profile that is not
        /// time-based still gets the timebase and time filter last shown.
        /// </summary>
        public void UIToProfile(Profile profile)
        {
            if (profile == null)
                return;
            profile.TimeBased = this.ckTimeBased.Checked;

            //TIMING
            if(this.rbOrigTB.Checked)
                profile.TimeMode = TimingMode.Original;
            else if(this.rbAbsTB.Checked)
                profile.TimeMode = TimingMode.Absolute;
            else if (this.rbRelTB.Checked)
                profile.TimeMode = TimingMode.Relative;
            profile.Timebase = (int)Math.Round(Convert.ToDouble(this.spAbsTimebase.Value) * 10000.0);//from ms to 100 ns ticks
            profile.RelativeTimeFactor = NumericUpDownHelper.GetIntValue(spRelTimebase);
            // If no time filter button is checked, FilterMode keeps its old value; the length
            // filter below works the same way.
            if (this.rbNone.Checked)
                profile.FilterMode = FilteringMode.None;
            else if (this.rbMin.Checked)
                profile.FilterMode = FilteringMode.Min;
            else if (this.rbMax.Checked)
                profile.FilterMode = FilteringMode.Max;
            else if (this.rbAverage.Checked)
                profile.FilterMode = FilteringMode.Average;

            profile.LengthBased = this.ckLengthBased.Checked;
            // The length is scaled back by 1000, so 1.5 gives 1500; unlike the timebase, it is
            // cast without Math.Round.
            profile.Lengthbase = (int)(this.spLength.Value * 1000);
            if (this.rbLNone.Checked)
                profile.LengthFilterMode = FilteringMode.None;
            else if (this.rbLMin.Checked)
                profile.LengthFilterMode = FilteringMode.Min;
            else if (this.rbLMax.Checked)
                profile.LengthFilterMode = FilteringMode.Max;
            else if (this.rbLAverage.Checked)
                profile.LengthFilterMode = FilteringMode.Average;

            profile.Compression = this.ckCompression.Checked;
            profile.Precision = Convert.ToDouble(this.spComprPrec.Value);
        }
        #endregion

        /// <summary>
        /// If clearing ckTimeBased would leave both boxes clear, ckLengthBased is checked instead,
        /// so at least one stays checked. Setting the other box raises its own handler, which finds
        /// one box checked and stops.
        /// </summary>
        private void OnTimeBasedChanged(object sender, EventArgs e)
        {
            if (!(this.ckTimeBased.Checked) && !(this.ckLengthBased.Checked))
                this.ckLengthBased.Checked = true;
        }

        /// <summary>
        /// Mirrors OnTimeBasedChanged: clearing ckLengthBased while ckTimeBased is clear checks
        /// ckTimeBased.
        /// </summary>
        private void OnLengthBasedChanged(object sender, EventArgs e)
        {
            if (!(this.ckTimeBased.Checked) && !(this.ckLengthBased.Checked))
                this.ckTimeBased.Checked = true;
        }


    }
}
