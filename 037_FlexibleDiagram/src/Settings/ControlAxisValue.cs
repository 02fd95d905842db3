/*
 * Declares the child controls of the axis property panel, and InitializeComponent creates them,
 * nests them in four group boxes inside one outer box, applies localized text and layout from
 * resources, and wires their events to handlers in the other part of the class. The constructor
 * there calls InitializeComponent first, because it then swaps the zero-label box and both limit
 * spinners for dynamic editors at the same spots. Dispose releases the components container, which
 * owns the error provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings.UI;

namespace FlexibleDiagram.Settings
{
    partial class ControlAxisValue : UserControl, IViewPropertyControl2
    {
        private System.ComponentModel.IContainer components = null;
        private GroupBox gbOverview;
        private GroupBox gbMisc;
        private TextBox tbNewAxisName;
        private Label lbName;
        private GroupBox gbType;
        /// <summary>
        /// Filled at runtime with left/right or top/bottom by base alignment; its index is cast
        /// straight to Position.
        /// </summary>
        private ComboBox comboPosition;
        private Label lbPosition;
        private Label lbNotation;
        /// <summary>
        /// Its selected index is cast directly to Notation, so item order must match that enum.
        /// </summary>
        private ComboBox comboNotation;
        private GroupBox gbScalemode;
        private FormattedNumericUpDown udManualMax;
        private FormattedNumericUpDown udManualMin;
        private RadioButton radioDynAuto;
        private RadioButton radioDynAutoInc;
        private RadioButton radioMan;
        private Label lbMin;
        private Label lbMax;
        private Label lbLabel;
        private TextBox tbLabelZero;
        private CheckBox cbLabelZero;
        /// <summary>
        /// Capped at 10 here; saved only when cbForcePrecision is checked, otherwise -1 is stored.
        /// </summary>
        private FormattedNumericUpDown numDecimalPlaces;
        private Label lbDecimalPlaces;
        private GroupBox gbColor;
        private RadioButton rbItemColor;
        private RadioButton rbForegroundColor;
        private RadioButton rbCustomColor;
        /// <summary>
        /// Owner-drawn with one blank item per pool color, so item index equals the saved
        /// CustomColorIndex.
        /// </summary>
        private ComboBox cbCustomColor;
        private CheckBox cbForcePrecision;
        private CheckBox ckFlip;
        private CheckBox ckShowAxis;
        private ErrorProvider errorProvider1;
        private RadioButton radioLabelNone;
        private TextBox tbLabelCustom;
        private RadioButton radioLabelCustom;
        private RadioButton radioLabelUnit;
        /// <summary>
        /// Index 0, 1, 2 map to the space, plus and nothing keywords; an unknown keyword yields -1,
        /// no selection.
        /// </summary>
        private ComboBox cbFormatPositiveNumbers;
		private Label lbFormatPositiveNumbers;


        /// <summary>
        /// Bereinigt die verwendeten Ressourcen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen geloescht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAxisValue));
            this.gbOverview = new System.Windows.Forms.GroupBox();
            this.gbColor = new System.Windows.Forms.GroupBox();
            this.cbCustomColor = new System.Windows.Forms.ComboBox();
            this.rbCustomColor = new System.Windows.Forms.RadioButton();
            this.rbItemColor = new System.Windows.Forms.RadioButton();
            this.rbForegroundColor = new System.Windows.Forms.RadioButton();
            this.gbScalemode = new System.Windows.Forms.GroupBox();
            this.udManualMax = new qualelia.View.Utility.FormattedNumericUpDown();
            this.lbMin = new System.Windows.Forms.Label();
            this.lbMax = new System.Windows.Forms.Label();
            this.radioDynAuto = new System.Windows.Forms.RadioButton();
            this.radioDynAutoInc = new System.Windows.Forms.RadioButton();
            this.udManualMin = new qualelia.View.Utility.FormattedNumericUpDown();
            this.radioMan = new System.Windows.Forms.RadioButton();
            this.gbType = new System.Windows.Forms.GroupBox();
            this.cbForcePrecision = new System.Windows.Forms.CheckBox();
            this.numDecimalPlaces = new qualelia.View.Utility.FormattedNumericUpDown();
            this.lbDecimalPlaces = new System.Windows.Forms.Label();
            this.lbNotation = new System.Windows.Forms.Label();
            this.comboNotation = new System.Windows.Forms.ComboBox();
            this.gbMisc = new System.Windows.Forms.GroupBox();
            this.tbLabelCustom = new System.Windows.Forms.TextBox();
            this.radioLabelCustom = new System.Windows.Forms.RadioButton();
            this.radioLabelUnit = new System.Windows.Forms.RadioButton();
            this.radioLabelNone = new System.Windows.Forms.RadioButton();
            this.ckFlip = new System.Windows.Forms.CheckBox();
            this.comboPosition = new System.Windows.Forms.ComboBox();
            this.lbPosition = new System.Windows.Forms.Label();
            this.ckShowAxis = new System.Windows.Forms.CheckBox();
            this.lbLabel = new System.Windows.Forms.Label();
            this.tbLabelZero = new System.Windows.Forms.TextBox();
            this.cbLabelZero = new System.Windows.Forms.CheckBox();
            this.tbNewAxisName = new System.Windows.Forms.TextBox();
            this.lbName = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.lbFormatPositiveNumbers = new System.Windows.Forms.Label();
            this.cbFormatPositiveNumbers = new System.Windows.Forms.ComboBox();
            this.gbOverview.SuspendLayout();
            this.gbColor.SuspendLayout();
            this.gbScalemode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udManualMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udManualMin)).BeginInit();
            this.gbType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDecimalPlaces)).BeginInit();
            this.gbMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // gbOverview
            // 
            resources.ApplyResources(this.gbOverview, "gbOverview");
            this.gbOverview.Controls.Add(this.gbColor);
            this.gbOverview.Controls.Add(this.gbScalemode);
            this.gbOverview.Controls.Add(this.gbType);
            this.gbOverview.Controls.Add(this.gbMisc);
            this.gbOverview.Name = "gbOverview";
            this.gbOverview.TabStop = false;
            // 
            // gbColor
            // 
            this.gbColor.Controls.Add(this.cbCustomColor);
            this.gbColor.Controls.Add(this.rbCustomColor);
            this.gbColor.Controls.Add(this.rbItemColor);
            this.gbColor.Controls.Add(this.rbForegroundColor);
            resources.ApplyResources(this.gbColor, "gbColor");
            this.gbColor.Name = "gbColor";
            this.gbColor.TabStop = false;
            // 
            // cbCustomColor
            // 
            this.cbCustomColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbCustomColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCustomColor.FormattingEnabled = true;
            resources.ApplyResources(this.cbCustomColor, "cbCustomColor");
            this.cbCustomColor.Name = "cbCustomColor";
            this.cbCustomColor.DropDown += new System.EventHandler(this.cbCustomColor_DropDown);
            // 
            // rbCustomColor
            // 
            resources.ApplyResources(this.rbCustomColor, "rbCustomColor");
            this.rbCustomColor.Name = "rbCustomColor";
            this.rbCustomColor.TabStop = true;
            this.rbCustomColor.UseVisualStyleBackColor = true;
            this.rbCustomColor.CheckedChanged += new System.EventHandler(this.rbCustomColor_CheckedChanged);
            // 
            // rbItemColor
            // 
            resources.ApplyResources(this.rbItemColor, "rbItemColor");
            this.rbItemColor.Name = "rbItemColor";
            this.rbItemColor.TabStop = true;
            this.rbItemColor.UseVisualStyleBackColor = true;
            // 
            // rbForegroundColor
            // 
            resources.ApplyResources(this.rbForegroundColor, "rbForegroundColor");
            this.rbForegroundColor.Name = "rbForegroundColor";
            this.rbForegroundColor.TabStop = true;
            this.rbForegroundColor.UseVisualStyleBackColor = true;
            // 
            // gbScalemode
            // 
            this.gbScalemode.Controls.Add(this.udManualMax);
            this.gbScalemode.Controls.Add(this.lbMin);
            this.gbScalemode.Controls.Add(this.lbMax);
            this.gbScalemode.Controls.Add(this.radioDynAuto);
            this.gbScalemode.Controls.Add(this.radioDynAutoInc);
            this.gbScalemode.Controls.Add(this.udManualMin);
            this.gbScalemode.Controls.Add(this.radioMan);
            resources.ApplyResources(this.gbScalemode, "gbScalemode");
            this.gbScalemode.Name = "gbScalemode";
            this.gbScalemode.TabStop = false;
            // 
            // udManualMax
            // 
            resources.ApplyResources(this.udManualMax, "udManualMax");
            this.udManualMax.Name = "udManualMax";
            this.udManualMax.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Fixed;
            this.udManualMax.Validating += new System.ComponentModel.CancelEventHandler(this.udManualMax_Validating);
            // 
            // lbMin
            // 
            resources.ApplyResources(this.lbMin, "lbMin");
            this.lbMin.Name = "lbMin";
            // 
            // lbMax
            // 
            resources.ApplyResources(this.lbMax, "lbMax");
            this.lbMax.Name = "lbMax";
            // 
            // radioDynAuto
            // 
            resources.ApplyResources(this.radioDynAuto, "radioDynAuto");
            this.radioDynAuto.Name = "radioDynAuto";
            this.radioDynAuto.CheckedChanged += new System.EventHandler(this.radioScale_CheckedChanged);
            // 
            // radioDynAutoInc
            // 
            resources.ApplyResources(this.radioDynAutoInc, "radioDynAutoInc");
            this.radioDynAutoInc.Name = "radioDynAutoInc";
            this.radioDynAutoInc.CheckedChanged += new System.EventHandler(this.radioScale_CheckedChanged);
            // 
            // udManualMin
            // 
            resources.ApplyResources(this.udManualMin, "udManualMin");
            this.udManualMin.Name = "udManualMin";
            this.udManualMin.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Fixed;
            this.udManualMin.ValueChanged += new System.EventHandler(this.udManualMin_ValueChanged);
            this.udManualMin.Validating += new System.ComponentModel.CancelEventHandler(this.udManualMin_Validating);
            // 
            // radioMan
            // 
            resources.ApplyResources(this.radioMan, "radioMan");
            this.radioMan.Name = "radioMan";
            this.radioMan.CheckedChanged += new System.EventHandler(this.radioScale_CheckedChanged);
            // 
            // gbType
            // 
            this.gbType.Controls.Add(this.cbFormatPositiveNumbers);
            this.gbType.Controls.Add(this.lbFormatPositiveNumbers);
            this.gbType.Controls.Add(this.cbForcePrecision);
            this.gbType.Controls.Add(this.numDecimalPlaces);
            this.gbType.Controls.Add(this.lbDecimalPlaces);
            this.gbType.Controls.Add(this.lbNotation);
            this.gbType.Controls.Add(this.comboNotation);
            resources.ApplyResources(this.gbType, "gbType");
            this.gbType.Name = "gbType";
            this.gbType.TabStop = false;
            // 
            // cbForcePrecision
            // 
            resources.ApplyResources(this.cbForcePrecision, "cbForcePrecision");
            this.cbForcePrecision.Name = "cbForcePrecision";
            this.cbForcePrecision.UseVisualStyleBackColor = true;
            this.cbForcePrecision.CheckedChanged += new System.EventHandler(this.cbForcePrecision_CheckedChanged);
            // 
            // numDecimalPlaces
            // 
            resources.ApplyResources(this.numDecimalPlaces, "numDecimalPlaces");
            this.numDecimalPlaces.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numDecimalPlaces.Name = "numDecimalPlaces";
            this.numDecimalPlaces.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Fixed;
            this.numDecimalPlaces.ValueChanged += new System.EventHandler(this.numDecimalPlaces_ValueChanged);
            // 
            // lbDecimalPlaces
            // 
            resources.ApplyResources(this.lbDecimalPlaces, "lbDecimalPlaces");
            this.lbDecimalPlaces.Name = "lbDecimalPlaces";
            // 
            // lbNotation
            // 
            resources.ApplyResources(this.lbNotation, "lbNotation");
            this.lbNotation.Name = "lbNotation";
            // 
            // comboNotation
            // 
            this.comboNotation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboNotation, "comboNotation");
            this.comboNotation.Items.AddRange(new object[] {
            resources.GetString("comboNotation.Items"),
            resources.GetString("comboNotation.Items1"),
            resources.GetString("comboNotation.Items2")});
            this.comboNotation.Name = "comboNotation";
            // 
            // gbMisc
            // 
            this.gbMisc.Controls.Add(this.tbLabelCustom);
            this.gbMisc.Controls.Add(this.radioLabelCustom);
            this.gbMisc.Controls.Add(this.radioLabelUnit);
            this.gbMisc.Controls.Add(this.radioLabelNone);
            this.gbMisc.Controls.Add(this.ckFlip);
            this.gbMisc.Controls.Add(this.comboPosition);
            this.gbMisc.Controls.Add(this.lbPosition);
            this.gbMisc.Controls.Add(this.ckShowAxis);
            this.gbMisc.Controls.Add(this.lbLabel);
            this.gbMisc.Controls.Add(this.tbLabelZero);
            this.gbMisc.Controls.Add(this.cbLabelZero);
            this.gbMisc.Controls.Add(this.tbNewAxisName);
            this.gbMisc.Controls.Add(this.lbName);
            resources.ApplyResources(this.gbMisc, "gbMisc");
            this.gbMisc.Name = "gbMisc";
            this.gbMisc.TabStop = false;
            // 
            // tbLabelCustom
            // 
            resources.ApplyResources(this.tbLabelCustom, "tbLabelCustom");
            this.tbLabelCustom.Name = "tbLabelCustom";
            this.tbLabelCustom.TextChanged += new System.EventHandler(this.tbLabelCustom_TextChanged);
            // 
            // radioLabelCustom
            // 
            resources.ApplyResources(this.radioLabelCustom, "radioLabelCustom");
            this.radioLabelCustom.Name = "radioLabelCustom";
            this.radioLabelCustom.CheckedChanged += new System.EventHandler(this.radioLabelCustom_CheckedChanged);
            // 
            // radioLabelUnit
            // 
            resources.ApplyResources(this.radioLabelUnit, "radioLabelUnit");
            this.radioLabelUnit.Name = "radioLabelUnit";
            // 
            // radioLabelNone
            // 
            resources.ApplyResources(this.radioLabelNone, "radioLabelNone");
            this.radioLabelNone.Name = "radioLabelNone";
            // 
            // ckFlip
            // 
            resources.ApplyResources(this.ckFlip, "ckFlip");
            this.ckFlip.Name = "ckFlip";
            this.ckFlip.UseVisualStyleBackColor = true;
            // 
            // comboPosition
            // 
            this.comboPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPosition.FormattingEnabled = true;
            resources.ApplyResources(this.comboPosition, "comboPosition");
            this.comboPosition.Name = "comboPosition";
            // 
            // lbPosition
            // 
            resources.ApplyResources(this.lbPosition, "lbPosition");
            this.lbPosition.Name = "lbPosition";
            // 
            // ckShowAxis
            // 
            resources.ApplyResources(this.ckShowAxis, "ckShowAxis");
            this.ckShowAxis.Name = "ckShowAxis";
            this.ckShowAxis.UseVisualStyleBackColor = true;
            // 
            // lbLabel
            // 
            resources.ApplyResources(this.lbLabel, "lbLabel");
            this.lbLabel.Name = "lbLabel";
            // 
            // tbLabelZero
            // 
            resources.ApplyResources(this.tbLabelZero, "tbLabelZero");
            this.tbLabelZero.Name = "tbLabelZero";
            this.tbLabelZero.TextChanged += new System.EventHandler(this.tbLabelZero_TextChanged);
            // 
            // cbLabelZero
            // 
            resources.ApplyResources(this.cbLabelZero, "cbLabelZero");
            this.cbLabelZero.Name = "cbLabelZero";
            this.cbLabelZero.UseVisualStyleBackColor = true;
            this.cbLabelZero.CheckedChanged += new System.EventHandler(this.cbLabelZero_CheckedChanged);
            // 
            // tbNewAxisName
            // 
            resources.ApplyResources(this.tbNewAxisName, "tbNewAxisName");
            this.tbNewAxisName.Name = "tbNewAxisName";
            this.tbNewAxisName.TextChanged += new System.EventHandler(this.tbNewAxisName_TextChanged);
            // 
            // lbName
            // 
            resources.ApplyResources(this.lbName, "lbName");
            this.lbName.Name = "lbName";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // lbFormatPositiveNumbers
            // 
            resources.ApplyResources(this.lbFormatPositiveNumbers, "lbFormatPositiveNumbers");
            this.lbFormatPositiveNumbers.Name = "lbFormatPositiveNumbers";
            // 
            // cbFormatPositiveNumbers
            // 
            this.cbFormatPositiveNumbers.FormattingEnabled = true;
            this.cbFormatPositiveNumbers.Items.AddRange(new object[] {
            resources.GetString("cbFormatPositiveNumbers.Items"),
            resources.GetString("cbFormatPositiveNumbers.Items1"),
            resources.GetString("cbFormatPositiveNumbers.Items2")});
            resources.ApplyResources(this.cbFormatPositiveNumbers, "cbFormatPositiveNumbers");
            this.cbFormatPositiveNumbers.Name = "cbFormatPositiveNumbers";
            // 
            // ControlAxisValue
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbOverview);
            this.Name = "ControlAxisValue";
            this.gbOverview.ResumeLayout(false);
            this.gbColor.ResumeLayout(false);
            this.gbColor.PerformLayout();
            this.gbScalemode.ResumeLayout(false);
            this.gbScalemode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udManualMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udManualMin)).EndInit();
            this.gbType.ResumeLayout(false);
            this.gbType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDecimalPlaces)).EndInit();
            this.gbMisc.ResumeLayout(false);
            this.gbMisc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
