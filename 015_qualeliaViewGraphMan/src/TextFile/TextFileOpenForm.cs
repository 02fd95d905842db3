/*
 * Shows a dialog where the user sets how a delimited text file is parsed. The constructor copies a
 * TextFileSettings object into the controls and then previews the file. The time and length option
 * panels share one spot in groupBox2, and cbMode decides which is visible. btOK_Click writes the
 * controls back into the same settings field, reading only the x-base controls of the chosen mode.
 * Cancel is bound to DialogResult.Cancel and writes nothing. ManualXBase is kept as an integer
 * scaled by 10000.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using qualelia.Processing;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan.TextFile
{
    internal class TextFileOpenForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Received in the constructor, it seeds the controls, and btOK_Click writes the user's
        /// choices back into it.
        /// </summary>
        private TextFileSettings settings;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox ckGather;
        private System.Windows.Forms.RadioButton rbSpace;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbTab;
        private System.Windows.Forms.TextBox tbDelim;
        private System.Windows.Forms.RadioButton rbSemiColon;
        private System.Windows.Forms.RadioButton rbOther;
        private System.Windows.Forms.RadioButton rbColon;
        private System.Windows.Forms.RadioButton rbComma;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Panel pnlTime;
        private System.Windows.Forms.RadioButton rbTimeAbs;
        private System.Windows.Forms.RadioButton rbTimeRel;
        private System.Windows.Forms.RadioButton rbTimeNone;
        private System.Windows.Forms.Label lblTimebase;
        private FormattedNumericUpDown spTimebase;
        private System.Windows.Forms.NumericUpDown spRowData;
        private System.Windows.Forms.NumericUpDown spRowInfo;
        private System.Windows.Forms.NumericUpDown spRowUnits;
        private System.Windows.Forms.NumericUpDown spRowNames;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox ckInfo;
        private System.Windows.Forms.CheckBox ckUnits;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox ckNames;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RichTextBox tbViewer;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.CheckBox ckData;
        private System.Windows.Forms.ComboBox cbMode;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel pnlLength;
        private System.Windows.Forms.TextBox tbLengthUnit;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label lbLengthUnit;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.RadioButton rbLengthAbs;
        private System.Windows.Forms.RadioButton rbLengthNone;
        private FormattedNumericUpDown spLengthbase;
        private System.Windows.Forms.Label label9;
        private ComboBox cbDecimalPoint;
        private Label label7;

        public TextFileOpenForm(string fileName, TextFileSettings settings)
        {
            InitializeComponent();

            // pnlLength moves into groupBox2 and takes pnlTime's location, which is in groupBox2
            // coordinates. The two panels then overlap, and cbMode_SelectedIndexChanged toggles
            // which one shows.
            groupBox3.Controls.Remove(pnlLength);
            pnlLength.Location = pnlTime.Location;
            groupBox2.Controls.Add(pnlLength);
            pnlLength.Visible = false;
            // overview of the new control layout
            // - groupbox 2 hosts the new mode selection and subsequently the time or length properties panel
            // - groupbox 2 hosts panel time or length, depending on the loaded value for the selection box

            this.settings = settings;

            // Any delimiter other than the five fixed ones selects "Other" and shows that
            // character in tbDelim.
            switch (settings.Delimiter)
            {
                case '\t': rbTab.Checked = true; break;
                case ' ': rbSpace.Checked = true; break;
                case ';': rbSemiColon.Checked = true; break;
                case ':': rbColon.Checked = true; break;
                case ',': rbComma.Checked = true; break;
                default:
                    rbOther.Checked = true;
                    tbDelim.Text = settings.Delimiter.ToString();
                    break;
            }

            ckGather.Checked = settings.Gather;

            ckNames.Checked = settings.HasNames;
            // The row spinners range from 0 to 3000, so a stored row outside that range makes
            // NumericUpDown throw here.
            spRowNames.Value = settings.RowNames;

            ckUnits.Checked = settings.HasUnits;
            spRowUnits.Value = settings.RowUnits;

            ckInfo.Checked = settings.HasInfoFields;
            spRowInfo.Value = settings.RowInfoFields;

            spRowData.Value = settings.RowData;

            // Any DecimalPoint other than "." selects the second (comma) entry.
            cbDecimalPoint.SelectedIndex = settings.DecimalPoint == "." ? 0 : 1;

            // Setting SelectedIndex raises cbMode_SelectedIndexChanged, which shows the matching
            // panel.
            cbMode.SelectedIndex = settings.Lengthbased ? 1 : 0;
            rbTimeRel.Checked = settings.XBaseColumn == TextFileXBaseColumn.Relative;
            rbTimeAbs.Checked = settings.XBaseColumn == TextFileXBaseColumn.Absolute;
            // Any XBaseColumn that is neither Relative nor Absolute falls back to None.
            rbTimeNone.Checked = !rbTimeRel.Checked && !rbTimeAbs.Checked;

            // ManualXBase is divided by 10000 and clamped to the spinner's Minimum and Maximum.
            // For example, a stored 5000 shows as 0.5.
            spTimebase.Value = (decimal)Math.Max(spTimebase.Minimum, Math.Min(spTimebase.Maximum, new decimal(settings.ManualXBase / 10000.0)));

            // In length mode, rbLengthAbs stands for Relative, matching what btOK_Click writes
            // back. A stored Absolute therefore loads as None here.
            rbLengthAbs.Checked = settings.XBaseColumn == TextFileXBaseColumn.Relative;
            rbLengthNone.Checked = !rbLengthAbs.Checked;  // only possibilities I have there
            tbLengthUnit.Text = settings.LengthUnit;

            // The same scaled base seeds both spinners, so switching mode shows the same starting
            // value.
            spLengthbase.Value = (decimal)Math.Max(spLengthbase.Minimum, Math.Min(spLengthbase.Maximum, new decimal(settings.ManualXBase / 10000.0)));

            // The preview runs last because its first-line guess may override the mode just loaded
            // from settings.
            LoadFile(fileName);
        }

        /// <summary>
        /// Fills tbViewer with the first 1001 lines of the file as RTF, each prefixed by a red,
        /// zero-padded line number. Any exception while reading is caught and ignored, and the
        /// cursor is restored either way.
        /// </summary>
        void LoadFile(String fileName)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                tbViewer.Clear();
                Stopwatch sw = new Stopwatch();
                sw.Start();
                tbViewer.SuspendLayout();
                using (StreamReader streamR = new StreamReader(fileName))
                {
                    String line;
                    int i = 0;

                    StringBuilder output = new StringBuilder();
                    // A red placeholder is inserted so the control's RTF header gets a color
                    // table. The header text before the placeholder is reused, so \cf1 below
                    // switches to red and \cf0 switches back.
                    tbViewer.SelectionColor = Color.Red;
                    tbViewer.SelectedText = "dummy";
                    string tempRTF = tbViewer.Rtf;
                    int ind = tempRTF.IndexOf("dummy");
                    output.Append(tempRTF.Substring(0, ind));

                    while ((line = streamR.ReadLine()) != null)
                    {
                        // Only the first line is checked: a case-insensitive "length" or "time"
                        // prefix picks the mode, and anything else keeps the mode from settings.
                        if (i == 0)  // guess datafile mode
                        {
                            if (line.StartsWith("length", StringComparison.OrdinalIgnoreCase))
                                cbMode.SelectedIndex = 1;
                            else if (line.StartsWith("time", StringComparison.OrdinalIgnoreCase))
                                cbMode.SelectedIndex = 0;
                        }
                        output.AppendFormat(@"\cf1 {0:D4}: \cf0 ", i);
                        output.Append(line);
                        output.Append(@"\par");
                        i++;
                        // i counts lines already written, so the loop breaks after indexes 0
                        // through 1000 and appends an ellipsis.
                        if (i > 1000)
                        {
                            output.Append("\\cf1 ... \\cf0 ");
                            break;
                        }

                    }
                    // The whole document is assigned in one step rather than line by line.
                    tbViewer.Rtf = output.ToString();
                }
                tbViewer.ResumeLayout();
                sw.Stop();
            }
            catch (Exception)
            {
            }
            Cursor.Current = Cursors.Default;

        }

        /// <summary>
        /// Index 1 is length mode; any other index, including -1, shows the time panel.
        /// </summary>
        private void cbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // mode is about time or length

            pnlTime.Visible = cbMode.SelectedIndex != 1;
            pnlLength.Visible = cbMode.SelectedIndex == 1;
        }

        private void rbOther_CheckedChanged(object sender, EventArgs e)
        {
            // The custom delimiter box is editable only while "Other" is chosen.
            tbDelim.Enabled = rbOther.Checked;
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // If "Other" is chosen with an empty box, Delimiter keeps its previous value;
            // otherwise only the first character is used.
            if (rbTab.Checked) settings.Delimiter = '\t';
            else if (rbSpace.Checked) settings.Delimiter = ' ';
            else if (rbSemiColon.Checked) settings.Delimiter = ';';
            else if (rbColon.Checked) settings.Delimiter = ':';
            else if (rbComma.Checked) settings.Delimiter = ',';
            else if (tbDelim.Text.Length > 0) settings.Delimiter = tbDelim.Text[0];

            settings.Gather = ckGather.Checked;

            settings.HasNames = ckNames.Checked;
            // The row spinners hold whole numbers, so the conversion yields 0 to 3000.
            settings.RowNames = Convert.ToInt32(spRowNames.Value);

            settings.HasUnits = ckUnits.Checked;
            settings.RowUnits = Convert.ToInt32(spRowUnits.Value);

            settings.HasInfoFields = ckInfo.Checked;
            settings.RowInfoFields = Convert.ToInt32(spRowInfo.Value);

            settings.RowData = Convert.ToInt32(spRowData.Value);

            // hope I don't need translation but underlying .NET would not accept neither a content string nor , as double/decimal/float decimal point specification
            if (cbDecimalPoint.SelectedIndex == 0)
                settings.DecimalPoint = ".";
            else
                settings.DecimalPoint = ",";

            settings.Lengthbased = cbMode.SelectedIndex == 1;

            // Only the visible panel's controls are read. Length mode writes Relative or None,
            // never Absolute.
            if (settings.Lengthbased)
            {
                if (rbLengthAbs.Checked)
                    settings.XBaseColumn = TextFileXBaseColumn.Relative;
                else
                    settings.XBaseColumn = TextFileXBaseColumn.None;
                // Scaled back by 10000 and truncated by the int cast, so 0.0012345 becomes 12. The
                // spinner maximum of 200000 gives 2,000,000,000, which still fits in an int.
                settings.ManualXBase = (int)(Convert.ToDouble(spLengthbase.Value) * 10000); 
            }
            else
            {
                if (rbTimeRel.Checked) settings.XBaseColumn = TextFileXBaseColumn.Relative;
                else if (rbTimeAbs.Checked) settings.XBaseColumn = TextFileXBaseColumn.Absolute;
                else settings.XBaseColumn = TextFileXBaseColumn.None;

                settings.ManualXBase = (int)(Convert.ToDouble(spTimebase.Value) * 10000);
            }

            // LengthUnit is saved in both modes, not only in length mode.
            settings.LengthUnit = tbLengthUnit.Text;

            // Setting DialogResult closes the dialog when it is shown modally and reports OK to
            // the caller.
            DialogResult = DialogResult.OK;
        }
        #region

        private void tbLengthUnit_TextChanged(object sender, EventArgs e)
        {
            // Mirrors the typed unit into the label beside the length spinner.
            lbLengthUnit.Text = tbLengthUnit.Text;
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextFileOpenForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ckGather = new System.Windows.Forms.CheckBox();
            this.rbSpace = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.rbTab = new System.Windows.Forms.RadioButton();
            this.tbDelim = new System.Windows.Forms.TextBox();
            this.rbSemiColon = new System.Windows.Forms.RadioButton();
            this.rbOther = new System.Windows.Forms.RadioButton();
            this.rbColon = new System.Windows.Forms.RadioButton();
            this.rbComma = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbDecimalPoint = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.pnlTime = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.rbTimeAbs = new System.Windows.Forms.RadioButton();
            this.rbTimeRel = new System.Windows.Forms.RadioButton();
            this.rbTimeNone = new System.Windows.Forms.RadioButton();
            this.spTimebase = new qualelia.View.Utility.FormattedNumericUpDown();
            this.lblTimebase = new System.Windows.Forms.Label();
            this.ckData = new System.Windows.Forms.CheckBox();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.spRowData = new System.Windows.Forms.NumericUpDown();
            this.spRowInfo = new System.Windows.Forms.NumericUpDown();
            this.spRowUnits = new System.Windows.Forms.NumericUpDown();
            this.spRowNames = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.ckInfo = new System.Windows.Forms.CheckBox();
            this.ckUnits = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ckNames = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.pnlLength = new System.Windows.Forms.Panel();
            this.tbLengthUnit = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.lbLengthUnit = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.rbLengthAbs = new System.Windows.Forms.RadioButton();
            this.rbLengthNone = new System.Windows.Forms.RadioButton();
            this.spLengthbase = new qualelia.View.Utility.FormattedNumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.tbViewer = new System.Windows.Forms.RichTextBox();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.pnlTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spTimebase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spRowData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spRowInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spRowUnits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spRowNames)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.pnlLength.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spLengthbase)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.ckGather);
            this.groupBox1.Controls.Add(this.rbSpace);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.rbTab);
            this.groupBox1.Controls.Add(this.tbDelim);
            this.groupBox1.Controls.Add(this.rbSemiColon);
            this.groupBox1.Controls.Add(this.rbOther);
            this.groupBox1.Controls.Add(this.rbColon);
            this.groupBox1.Controls.Add(this.rbComma);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // ckGather
            // 
            resources.ApplyResources(this.ckGather, "ckGather");
            this.ckGather.Name = "ckGather";
            this.ckGather.UseVisualStyleBackColor = true;
            // 
            // rbSpace
            // 
            resources.ApplyResources(this.rbSpace, "rbSpace");
            this.rbSpace.Name = "rbSpace";
            this.rbSpace.TabStop = true;
            this.rbSpace.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // rbTab
            // 
            resources.ApplyResources(this.rbTab, "rbTab");
            this.rbTab.Name = "rbTab";
            this.rbTab.TabStop = true;
            this.rbTab.UseVisualStyleBackColor = true;
            // 
            // tbDelim
            // 
            resources.ApplyResources(this.tbDelim, "tbDelim");
            this.tbDelim.Name = "tbDelim";
            // 
            // rbSemiColon
            // 
            resources.ApplyResources(this.rbSemiColon, "rbSemiColon");
            this.rbSemiColon.Name = "rbSemiColon";
            this.rbSemiColon.TabStop = true;
            this.rbSemiColon.UseVisualStyleBackColor = true;
            // 
            // rbOther
            // 
            resources.ApplyResources(this.rbOther, "rbOther");
            this.rbOther.Name = "rbOther";
            this.rbOther.TabStop = true;
            this.rbOther.UseVisualStyleBackColor = true;
            this.rbOther.CheckedChanged += new System.EventHandler(this.rbOther_CheckedChanged);
            // 
            // rbColon
            // 
            resources.ApplyResources(this.rbColon, "rbColon");
            this.rbColon.Name = "rbColon";
            this.rbColon.TabStop = true;
            this.rbColon.UseVisualStyleBackColor = true;
            // 
            // rbComma
            // 
            resources.ApplyResources(this.rbComma, "rbComma");
            this.rbComma.Name = "rbComma";
            this.rbComma.TabStop = true;
            this.rbComma.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.cbDecimalPoint);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.pnlTime);
            this.groupBox2.Controls.Add(this.ckData);
            this.groupBox2.Controls.Add(this.cbMode);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.spRowData);
            this.groupBox2.Controls.Add(this.spRowInfo);
            this.groupBox2.Controls.Add(this.spRowUnits);
            this.groupBox2.Controls.Add(this.spRowNames);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.ckInfo);
            this.groupBox2.Controls.Add(this.ckUnits);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.ckNames);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // cbDecimalPoint
            // 
            this.cbDecimalPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDecimalPoint.FormattingEnabled = true;
            this.cbDecimalPoint.Items.AddRange(new object[] {
            resources.GetString("cbDecimalPoint.Items"),
            resources.GetString("cbDecimalPoint.Items1")});
            resources.ApplyResources(this.cbDecimalPoint, "cbDecimalPoint");
            this.cbDecimalPoint.Name = "cbDecimalPoint";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // pnlTime
            // 
            this.pnlTime.Controls.Add(this.label4);
            this.pnlTime.Controls.Add(this.label6);
            this.pnlTime.Controls.Add(this.rbTimeAbs);
            this.pnlTime.Controls.Add(this.rbTimeRel);
            this.pnlTime.Controls.Add(this.rbTimeNone);
            this.pnlTime.Controls.Add(this.spTimebase);
            this.pnlTime.Controls.Add(this.lblTimebase);
            resources.ApplyResources(this.pnlTime, "pnlTime");
            this.pnlTime.Name = "pnlTime";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // rbTimeAbs
            // 
            resources.ApplyResources(this.rbTimeAbs, "rbTimeAbs");
            this.rbTimeAbs.Name = "rbTimeAbs";
            this.rbTimeAbs.UseVisualStyleBackColor = true;
            // 
            // rbTimeRel
            // 
            resources.ApplyResources(this.rbTimeRel, "rbTimeRel");
            this.rbTimeRel.Name = "rbTimeRel";
            this.rbTimeRel.UseVisualStyleBackColor = true;
            // 
            // rbTimeNone
            // 
            resources.ApplyResources(this.rbTimeNone, "rbTimeNone");
            this.rbTimeNone.Checked = true;
            this.rbTimeNone.Name = "rbTimeNone";
            this.rbTimeNone.TabStop = true;
            this.rbTimeNone.UseVisualStyleBackColor = true;
            // 
            // spTimebase
            // 
            resources.ApplyResources(this.spTimebase, "spTimebase");
            this.spTimebase.Maximum = new decimal(new int[] {
            200000,
            0,
            0,
            0});
            this.spTimebase.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.spTimebase.Name = "spTimebase";
            this.spTimebase.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Default;
            this.spTimebase.Value = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            // 
            // lblTimebase
            // 
            resources.ApplyResources(this.lblTimebase, "lblTimebase");
            this.lblTimebase.Name = "lblTimebase";
            // 
            // ckData
            // 
            resources.ApplyResources(this.ckData, "ckData");
            this.ckData.Checked = true;
            this.ckData.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckData.Name = "ckData";
            this.ckData.UseVisualStyleBackColor = true;
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMode.FormattingEnabled = true;
            this.cbMode.Items.AddRange(new object[] {
            resources.GetString("cbMode.Items"),
            resources.GetString("cbMode.Items1")});
            resources.ApplyResources(this.cbMode, "cbMode");
            this.cbMode.Name = "cbMode";
            this.cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // spRowData
            // 
            resources.ApplyResources(this.spRowData, "spRowData");
            this.spRowData.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.spRowData.Name = "spRowData";
            // 
            // spRowInfo
            // 
            resources.ApplyResources(this.spRowInfo, "spRowInfo");
            this.spRowInfo.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.spRowInfo.Name = "spRowInfo";
            // 
            // spRowUnits
            // 
            resources.ApplyResources(this.spRowUnits, "spRowUnits");
            this.spRowUnits.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.spRowUnits.Name = "spRowUnits";
            // 
            // spRowNames
            // 
            resources.ApplyResources(this.spRowNames, "spRowNames");
            this.spRowNames.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.spRowNames.Name = "spRowNames";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ckInfo
            // 
            resources.ApplyResources(this.ckInfo, "ckInfo");
            this.ckInfo.Name = "ckInfo";
            this.ckInfo.UseVisualStyleBackColor = true;
            // 
            // ckUnits
            // 
            resources.ApplyResources(this.ckUnits, "ckUnits");
            this.ckUnits.Name = "ckUnits";
            this.ckUnits.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ckNames
            // 
            resources.ApplyResources(this.ckNames, "ckNames");
            this.ckNames.Name = "ckNames";
            this.ckNames.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.pnlLength);
            this.groupBox3.Controls.Add(this.tbViewer);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // pnlLength
            // 
            this.pnlLength.Controls.Add(this.tbLengthUnit);
            this.pnlLength.Controls.Add(this.label10);
            this.pnlLength.Controls.Add(this.lbLengthUnit);
            this.pnlLength.Controls.Add(this.label8);
            this.pnlLength.Controls.Add(this.rbLengthAbs);
            this.pnlLength.Controls.Add(this.rbLengthNone);
            this.pnlLength.Controls.Add(this.spLengthbase);
            this.pnlLength.Controls.Add(this.label9);
            resources.ApplyResources(this.pnlLength, "pnlLength");
            this.pnlLength.Name = "pnlLength";
            // 
            // tbLengthUnit
            // 
            resources.ApplyResources(this.tbLengthUnit, "tbLengthUnit");
            this.tbLengthUnit.Name = "tbLengthUnit";
            this.tbLengthUnit.TextChanged += new System.EventHandler(this.tbLengthUnit_TextChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // lbLengthUnit
            // 
            resources.ApplyResources(this.lbLengthUnit, "lbLengthUnit");
            this.lbLengthUnit.Name = "lbLengthUnit";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // rbLengthAbs
            // 
            resources.ApplyResources(this.rbLengthAbs, "rbLengthAbs");
            this.rbLengthAbs.Name = "rbLengthAbs";
            this.rbLengthAbs.UseVisualStyleBackColor = true;
            // 
            // rbLengthNone
            // 
            resources.ApplyResources(this.rbLengthNone, "rbLengthNone");
            this.rbLengthNone.Checked = true;
            this.rbLengthNone.Name = "rbLengthNone";
            this.rbLengthNone.TabStop = true;
            this.rbLengthNone.UseVisualStyleBackColor = true;
            // 
            // spLengthbase
            // 
            resources.ApplyResources(this.spLengthbase, "spLengthbase");
            this.spLengthbase.Maximum = new decimal(new int[] {
            200000,
            0,
            0,
            0});
            this.spLengthbase.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.spLengthbase.Name = "spLengthbase";
            this.spLengthbase.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Default;
            this.spLengthbase.Value = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tbViewer
            // 
            resources.ApplyResources(this.tbViewer, "tbViewer");
            this.tbViewer.Name = "tbViewer";
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // TextFileOpenForm
            // 
            this.AcceptButton = this.btOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ControlBox = false;
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "TextFileOpenForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.pnlTime.ResumeLayout(false);
            this.pnlTime.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spTimebase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spRowData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spRowInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spRowUnits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spRowNames)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.pnlLength.ResumeLayout(false);
            this.pnlLength.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spLengthbase)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
