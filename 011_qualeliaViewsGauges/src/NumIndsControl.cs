/*
 * Lets the user edit one numeric indicator gauge element on two tabs, one for placement and number
 * format and one for colours. Setting NamedElement stores the indicator in n and copies its
 * properties into the controls. After that, the event handlers write each user edit straight back
 * to n. The init flag is raised while values flow from the indicator into the controls, so the
 * guarded handlers do not write those same values back. Parents should be set before NamedElement
 * so the parent combo has items to match.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Client.View;
using qualelia.Data;
using qualelia.View.Utility;

namespace qualelia.Views.Gauges
{
	internal class NumIndsControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// True only while NamedElement or UpdateLocation fill controls; guarded handlers return at
        /// once while it is set.
        /// </summary>
        private bool init;
        /// <summary>
        /// The indicator being edited; stays null until NamedElement receives a NumericIndicator,
        /// and the handlers that write to it expect it to be set.
        /// </summary>
        private Dundas.Gauges.WinControl.NumericIndicator n;
        /// <summary>
        /// Created in the constructor and put in the place of the tbSignal text box.
        /// </summary>
        private qualelia.View.Utility.ChannelTreeCombobox comboSignal;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabLocation;
        private System.Windows.Forms.GroupBox gbOrientation;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox comboParent;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabAppearance;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label13;
        private qualelia.View.Utility.ButtonColorEdit btnDecimal;
        private qualelia.View.Utility.ButtonColorEdit btnDigit;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox comboSign;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboStyle;
        private System.Windows.Forms.Label lblStyle;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown udHeight;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown udWidth;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown udY;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown udX;
        private System.Windows.Forms.CheckBox checkDecimalPoint;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown udDecimals;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown udDigits;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox tbSignal;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown udSepWidth;
        private System.Windows.Forms.Label lblbSepWidth;
        private qualelia.View.Utility.ButtonColorEdit btnSeparator;
        private System.Windows.Forms.Label lblSeparator;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label14;
        private ButtonColorEdit btnStart;
        private System.Windows.Forms.Label label12;
        private ButtonColorEdit btnStop;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.NumericUpDown udBorder;
        private System.Windows.Forms.Label label16;
        private qualelia.View.Utility.ButtonColorEdit btnBorder;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox comboGradient;
        private System.Windows.Forms.CheckBox checkLeds;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;

		/// <summary>
		/// The host is cast with as, so a host that is not an IViewHost2 gives the channel combo a
		/// null host.
		/// </summary>
		public NumIndsControl(IViewHost host)
		{
            InitializeComponent();

            comboSignal = new ChannelTreeCombobox(host as IViewHost2);
            // Copies size, location, tab index and anchor so the channel combo fills exactly the
            // text box's slot and tab order.
            comboSignal.Size = tbSignal.Size;
            comboSignal.Location = tbSignal.Location;
            comboSignal.TabIndex = tbSignal.TabIndex;
            comboSignal.Anchor = tbSignal.Anchor;
            comboSignal.MultiSource = true;
            comboSignal.Tree.Filter = ChannelTreeFilter.SingleChannel;
            // Add must come before Remove, because tbSignal.Parent is null once the text box has
            // been removed.
            tbSignal.Parent.Controls.Add(comboSignal);
            tbSignal.Parent.Controls.Remove(tbSignal);
            comboSignal.Tree.AfterSelectionChanged += comboSignal_SelectionChanged;
		}

        /// <summary>
        /// Refreshes only the X and Y spinners from the indicator, with init raised so
        /// udOptions_ValueChanged does not write them back.
        /// </summary>
        public void UpdateLocation()
        {
            init = true;
            Utils.SetValue(udX, n.Location.X);
            Utils.SetValue(udY, n.Location.Y);
            init = false;
        }

        /// <summary>
        /// Writes the chosen channel id as the indicator's value source; ignored while no indicator
        /// is loaded.
        /// </summary>
        void comboSignal_SelectionChanged(object sender, EventArgs e)
        {
            if (n != null)
                n.ValueSource = comboSignal.ChannelId;
        }

        /// <summary>
        /// Replaces every item in the parent combo; the old selection is lost with them.
        /// </summary>
        public List<ParentElement> Parents
        {
            set
            {            
                comboParent.Items.Clear();
                foreach (ParentElement a in value)
                    comboParent.Items.Add(a);
            }
        }

        public Dundas.Gauges.WinControl.NamedElement NamedElement
        {
            set
            {
                // Any element that is not a NumericIndicator leaves n null and the controls
                // untouched.
                n = value as Dundas.Gauges.WinControl.NumericIndicator;
                if (n == null)
                    return;

                init = true;

                comboSignal.ChannelId = n.ValueSource;

                // A fresh ParentElement is selected, so it only matches if the combo holds an item
                // equal to it.
                comboParent.SelectedItem = new ParentElement(n.ParentObject);

                // Enum values are used as combo indexes, so item order must follow the enum order;
                // style and sign have three items each.
                comboStyle.SelectedIndex = (int)n.IndicatorStyle;
                comboSign.SelectedIndex = (int)n.ShowSign;

                btnDigit.SelectedColor = n.DigitColor;
                btnDecimal.SelectedColor = n.DecimalColor;

                // The LED box is ticked whenever any dim colour is set, matching the two values
                // checkLeds_CheckedChanged writes.
                checkLeds.Checked = n.LedDimColor != Color.Empty;

                Utils.SetValue(udDigits, n.Digits);
                Utils.SetValue(udDecimals, n.Decimals);
                checkDecimalPoint.Checked = n.ShowDecimalPoint;

                Utils.SetValue(udX, n.Location.X);
                Utils.SetValue(udY, n.Location.Y);
                Utils.SetValue(udWidth, n.Size.Width);
                Utils.SetValue(udHeight, n.Size.Height);

                btnSeparator.SelectedColor = n.SeparatorColor;
                Utils.SetValue(udSepWidth, n.SeparatorWidth);

                Utils.SetValue(udBorder, n.BorderWidth);
                btnBorder.SelectedColor = n.BorderColor;

                comboGradient.SelectedIndex = (int)n.BackGradientType;
                btnStop.SelectedColor = n.BackGradientEndColor;
                btnStart.SelectedColor = n.BackColor;
                init = false;
            }
        }

        private void comboStyle_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Index 2 shows the separator colour and width controls and hides the LED box; indexes
            // 0 and 1 do the reverse.
            n.IndicatorStyle = (Dundas.Gauges.WinControl.NumericIndicatorStyle)comboStyle.SelectedIndex;
            bool visible;
            if (comboStyle.SelectedIndex == 2)
            {
                checkLeds.Visible = false;
                lblSeparator.Visible = btnSeparator.Visible = udSepWidth.Visible = lblbSepWidth.Visible = visible = true;
            }
            else
            {
                checkLeds.Visible = true;
                lblSeparator.Visible = btnSeparator.Visible = udSepWidth.Visible = lblbSepWidth.Visible = visible = false;
            }
        }

        private void comboParent_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Stores the parent's name on the indicator rather than the ParentElement itself.
            n.Parent = ((ParentElement)comboParent.SelectedItem).ParentName;
        }

        /// <summary>
        /// Skipped while loading so the indicator's own sign setting is not rewritten.
        /// </summary>
        private void comboSign_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (init)
                return;
            n.ShowSign = (Dundas.Gauges.WinControl.ShowSign)comboSign.SelectedIndex;
        }

        /// <summary>
        /// One handler serves all six spinners, so any change copies digits, decimals, location and
        /// size together.
        /// </summary>
        private void udOptions_ValueChanged(object sender, System.EventArgs e)
        {
            if (init)
                return;
            // Keeps decimals below digits: digits 3 with decimals 3 sets decimals to 2. That set
            // raises ValueChanged again, and the nested call writes the corrected values. udDigits
            // has a minimum of 1, so decimals never falls below 0.
            if (udDigits.Value <= udDecimals.Value)
                udDecimals.Value = udDigits.Value - 1;
            n.Decimals = Decimal.ToInt32(udDecimals.Value);
            n.Digits = Decimal.ToInt32(udDigits.Value);
            // Spinner decimals are cast to float for the gauge's coordinates; X and Y range from
            // -300 to 300.
            n.Location.X = (float)udX.Value;
            n.Location.Y = (float)udY.Value;
            n.Size.Width = (float)udWidth.Value;
            n.Size.Height = (float)udHeight.Value;
        }

        private void checkDecimalPoint_CheckedChanged(object sender, System.EventArgs e)
        {
            if (init)
                return;
            n.ShowDecimalPoint = checkDecimalPoint.Checked;
        }

        /// <summary>
        /// Shared by all six colour buttons, so a click on any of them copies every button's colour
        /// to the indicator.
        /// </summary>
        private void btnAppearance_Click(object sender, EventArgs e)
        {
            if (init)
                return;

            n.DigitColor = btnDigit.SelectedColor;
            n.DecimalColor = btnDecimal.SelectedColor;
            n.BorderColor = btnBorder.SelectedColor;
            n.SeparatorColor = btnSeparator.SelectedColor;
            // The start button sets the plain back colour, which is also the first colour of the
            // gradient.
            n.BackColor = btnStart.SelectedColor;
            n.BackGradientEndColor = btnStop.SelectedColor;
        }

        private void comboGradient_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (init)
                return;
            // The gradient combo has eight items, cast by index to GradientType.
            n.BackGradientType = (Dundas.Gauges.WinControl.GradientType)comboGradient.SelectedIndex;
        }

        private void udAppearance_Changed(object sender, EventArgs e)
        {
            if (init)
                return;
            // Border width goes in as an int and separator width as a float; both spinners are
            // capped at 20.
            n.BorderWidth = Decimal.ToInt32(udBorder.Value);
            n.SeparatorWidth = (float)udSepWidth.Value;			
        }

        private void checkLeds_CheckedChanged(object sender, EventArgs e)
        {
            if (init)
                return;
            // Ticked sets a black dim colour with alpha 30; unticked sets Color.Empty, which is
            // the value NamedElement reads as off.
            if (checkLeds.Checked)
                n.LedDimColor = Color.FromArgb(30, Color.Black);
            else
                n.LedDimColor = Color.Empty;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if(components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumIndsControl));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabLocation = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbSignal = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.gbOrientation = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.udHeight = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.udWidth = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.udY = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.udX = new System.Windows.Forms.NumericUpDown();
            this.comboParent = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkDecimalPoint = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.udDecimals = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.udDigits = new System.Windows.Forms.NumericUpDown();
            this.comboSign = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboStyle = new System.Windows.Forms.ComboBox();
            this.lblStyle = new System.Windows.Forms.Label();
            this.tabAppearance = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.comboGradient = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.btnStart = new qualelia.View.Utility.ButtonColorEdit();
            this.label12 = new System.Windows.Forms.Label();
            this.btnStop = new qualelia.View.Utility.ButtonColorEdit();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.udBorder = new System.Windows.Forms.NumericUpDown();
            this.label16 = new System.Windows.Forms.Label();
            this.btnBorder = new qualelia.View.Utility.ButtonColorEdit();
            this.label17 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.checkLeds = new System.Windows.Forms.CheckBox();
            this.udSepWidth = new System.Windows.Forms.NumericUpDown();
            this.lblbSepWidth = new System.Windows.Forms.Label();
            this.btnSeparator = new qualelia.View.Utility.ButtonColorEdit();
            this.lblSeparator = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.btnDecimal = new qualelia.View.Utility.ButtonColorEdit();
            this.btnDigit = new qualelia.View.Utility.ButtonColorEdit();
            this.label15 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabLocation.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbOrientation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udX)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udDecimals)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDigits)).BeginInit();
            this.tabAppearance.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udBorder)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udSepWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabLocation);
            this.tabControl1.Controls.Add(this.tabAppearance);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabLocation
            // 
            resources.ApplyResources(this.tabLocation, "tabLocation");
            this.tabLocation.Controls.Add(this.groupBox2);
            this.tabLocation.Controls.Add(this.gbOrientation);
            this.tabLocation.Controls.Add(this.groupBox1);
            this.tabLocation.Name = "tabLocation";
            this.tabLocation.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.tbSignal);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // tbSignal
            // 
            resources.ApplyResources(this.tbSignal, "tbSignal");
            this.tbSignal.Name = "tbSignal";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // gbOrientation
            // 
            resources.ApplyResources(this.gbOrientation, "gbOrientation");
            this.gbOrientation.Controls.Add(this.label20);
            this.gbOrientation.Controls.Add(this.label18);
            this.gbOrientation.Controls.Add(this.label11);
            this.gbOrientation.Controls.Add(this.label10);
            this.gbOrientation.Controls.Add(this.label7);
            this.gbOrientation.Controls.Add(this.udHeight);
            this.gbOrientation.Controls.Add(this.label8);
            this.gbOrientation.Controls.Add(this.udWidth);
            this.gbOrientation.Controls.Add(this.label5);
            this.gbOrientation.Controls.Add(this.udY);
            this.gbOrientation.Controls.Add(this.label6);
            this.gbOrientation.Controls.Add(this.udX);
            this.gbOrientation.Controls.Add(this.comboParent);
            this.gbOrientation.Controls.Add(this.label1);
            this.gbOrientation.Name = "gbOrientation";
            this.gbOrientation.TabStop = false;
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // udHeight
            // 
            resources.ApplyResources(this.udHeight, "udHeight");
            this.udHeight.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.udHeight.Name = "udHeight";
            this.udHeight.ValueChanged += new System.EventHandler(this.udOptions_ValueChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // udWidth
            // 
            resources.ApplyResources(this.udWidth, "udWidth");
            this.udWidth.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.udWidth.Name = "udWidth";
            this.udWidth.ValueChanged += new System.EventHandler(this.udOptions_ValueChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // udY
            // 
            resources.ApplyResources(this.udY, "udY");
            this.udY.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.udY.Minimum = new decimal(new int[] {
            300,
            0,
            0,
            -2147483648});
            this.udY.Name = "udY";
            this.udY.ValueChanged += new System.EventHandler(this.udOptions_ValueChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // udX
            // 
            resources.ApplyResources(this.udX, "udX");
            this.udX.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.udX.Minimum = new decimal(new int[] {
            300,
            0,
            0,
            -2147483648});
            this.udX.Name = "udX";
            this.udX.ValueChanged += new System.EventHandler(this.udOptions_ValueChanged);
            // 
            // comboParent
            // 
            resources.ApplyResources(this.comboParent, "comboParent");
            this.comboParent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboParent.FormattingEnabled = true;
            this.comboParent.Name = "comboParent";
            this.comboParent.SelectedIndexChanged += new System.EventHandler(this.comboParent_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.checkDecimalPoint);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.udDecimals);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.udDigits);
            this.groupBox1.Controls.Add(this.comboSign);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.comboStyle);
            this.groupBox1.Controls.Add(this.lblStyle);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // checkDecimalPoint
            // 
            resources.ApplyResources(this.checkDecimalPoint, "checkDecimalPoint");
            this.checkDecimalPoint.Name = "checkDecimalPoint";
            this.checkDecimalPoint.UseVisualStyleBackColor = true;
            this.checkDecimalPoint.CheckedChanged += new System.EventHandler(this.checkDecimalPoint_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // udDecimals
            // 
            resources.ApplyResources(this.udDecimals, "udDecimals");
            this.udDecimals.Maximum = new decimal(new int[] {
            29,
            0,
            0,
            0});
            this.udDecimals.Name = "udDecimals";
            this.udDecimals.ValueChanged += new System.EventHandler(this.udOptions_ValueChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // udDigits
            // 
            resources.ApplyResources(this.udDigits, "udDigits");
            this.udDigits.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.udDigits.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udDigits.Name = "udDigits";
            this.udDigits.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udDigits.ValueChanged += new System.EventHandler(this.udOptions_ValueChanged);
            // 
            // comboSign
            // 
            this.comboSign.FormattingEnabled = true;
            this.comboSign.Items.AddRange(new object[] {
            resources.GetString("comboSign.Items"),
            resources.GetString("comboSign.Items1"),
            resources.GetString("comboSign.Items2")});
            resources.ApplyResources(this.comboSign, "comboSign");
            this.comboSign.Name = "comboSign";
            this.comboSign.SelectedIndexChanged += new System.EventHandler(this.comboSign_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboStyle
            // 
            this.comboStyle.FormattingEnabled = true;
            this.comboStyle.Items.AddRange(new object[] {
            resources.GetString("comboStyle.Items"),
            resources.GetString("comboStyle.Items1"),
            resources.GetString("comboStyle.Items2")});
            resources.ApplyResources(this.comboStyle, "comboStyle");
            this.comboStyle.Name = "comboStyle";
            this.comboStyle.SelectedIndexChanged += new System.EventHandler(this.comboStyle_SelectedIndexChanged);
            // 
            // lblStyle
            // 
            resources.ApplyResources(this.lblStyle, "lblStyle");
            this.lblStyle.Name = "lblStyle";
            // 
            // tabAppearance
            // 
            resources.ApplyResources(this.tabAppearance, "tabAppearance");
            this.tabAppearance.Controls.Add(this.groupBox4);
            this.tabAppearance.Controls.Add(this.groupBox3);
            this.tabAppearance.Controls.Add(this.groupBox5);
            this.tabAppearance.Name = "tabAppearance";
            this.tabAppearance.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.comboGradient);
            this.groupBox4.Controls.Add(this.label19);
            this.groupBox4.Controls.Add(this.label14);
            this.groupBox4.Controls.Add(this.btnStart);
            this.groupBox4.Controls.Add(this.label12);
            this.groupBox4.Controls.Add(this.btnStop);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // comboGradient
            // 
            this.comboGradient.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboGradient.FormattingEnabled = true;
            this.comboGradient.Items.AddRange(new object[] {
            resources.GetString("comboGradient.Items"),
            resources.GetString("comboGradient.Items1"),
            resources.GetString("comboGradient.Items2"),
            resources.GetString("comboGradient.Items3"),
            resources.GetString("comboGradient.Items4"),
            resources.GetString("comboGradient.Items5"),
            resources.GetString("comboGradient.Items6"),
            resources.GetString("comboGradient.Items7")});
            resources.ApplyResources(this.comboGradient, "comboGradient");
            this.comboGradient.Name = "comboGradient";
            this.comboGradient.SelectedIndexChanged += new System.EventHandler(this.comboGradient_SelectedIndexChanged);
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // btnStart
            // 
            this.btnStart.AllowTransparant = false;
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.btnStart.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnAppearance_Click);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // btnStop
            // 
            this.btnStop.AllowTransparant = false;
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnAppearance_Click);
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.udBorder);
            this.groupBox3.Controls.Add(this.label16);
            this.groupBox3.Controls.Add(this.btnBorder);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // udBorder
            // 
            resources.ApplyResources(this.udBorder, "udBorder");
            this.udBorder.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.udBorder.Name = "udBorder";
            this.udBorder.ValueChanged += new System.EventHandler(this.udAppearance_Changed);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // btnBorder
            // 
            this.btnBorder.AllowTransparant = false;
            resources.ApplyResources(this.btnBorder, "btnBorder");
            this.btnBorder.Name = "btnBorder";
            this.btnBorder.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnBorder.UseVisualStyleBackColor = true;
            this.btnBorder.Click += new System.EventHandler(this.btnAppearance_Click);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.checkLeds);
            this.groupBox5.Controls.Add(this.udSepWidth);
            this.groupBox5.Controls.Add(this.lblbSepWidth);
            this.groupBox5.Controls.Add(this.btnSeparator);
            this.groupBox5.Controls.Add(this.lblSeparator);
            this.groupBox5.Controls.Add(this.label13);
            this.groupBox5.Controls.Add(this.btnDecimal);
            this.groupBox5.Controls.Add(this.btnDigit);
            this.groupBox5.Controls.Add(this.label15);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // checkLeds
            // 
            resources.ApplyResources(this.checkLeds, "checkLeds");
            this.checkLeds.Name = "checkLeds";
            this.checkLeds.UseVisualStyleBackColor = true;
            this.checkLeds.CheckedChanged += new System.EventHandler(this.checkLeds_CheckedChanged);
            // 
            // udSepWidth
            // 
            resources.ApplyResources(this.udSepWidth, "udSepWidth");
            this.udSepWidth.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.udSepWidth.Name = "udSepWidth";
            this.udSepWidth.ValueChanged += new System.EventHandler(this.udAppearance_Changed);
            // 
            // lblbSepWidth
            // 
            resources.ApplyResources(this.lblbSepWidth, "lblbSepWidth");
            this.lblbSepWidth.Name = "lblbSepWidth";
            // 
            // btnSeparator
            // 
            this.btnSeparator.AllowTransparant = false;
            resources.ApplyResources(this.btnSeparator, "btnSeparator");
            this.btnSeparator.Name = "btnSeparator";
            this.btnSeparator.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnSeparator.UseVisualStyleBackColor = true;
            this.btnSeparator.Click += new System.EventHandler(this.btnAppearance_Click);
            // 
            // lblSeparator
            // 
            resources.ApplyResources(this.lblSeparator, "lblSeparator");
            this.lblSeparator.Name = "lblSeparator";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // btnDecimal
            // 
            this.btnDecimal.AllowTransparant = false;
            resources.ApplyResources(this.btnDecimal, "btnDecimal");
            this.btnDecimal.Name = "btnDecimal";
            this.btnDecimal.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnDecimal.UseVisualStyleBackColor = true;
            this.btnDecimal.Click += new System.EventHandler(this.btnAppearance_Click);
            // 
            // btnDigit
            // 
            this.btnDigit.AllowTransparant = false;
            resources.ApplyResources(this.btnDigit, "btnDigit");
            this.btnDigit.Name = "btnDigit";
            this.btnDigit.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnDigit.UseVisualStyleBackColor = true;
            this.btnDigit.Click += new System.EventHandler(this.btnAppearance_Click);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // NumIndsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "NumIndsControl";
            this.tabControl1.ResumeLayout(false);
            this.tabLocation.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gbOrientation.ResumeLayout(false);
            this.gbOrientation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udX)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udDecimals)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDigits)).EndInit();
            this.tabAppearance.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udBorder)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udSepWidth)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
