using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FlexibleDiagram.Settings
{
    partial class ControlAxisValue : UserControl, qualelia.View.Utility.IViewPropertyControl2
    {
		private const string PositiveSignSpaceKeyword = "space";
		private const string PositiveSignPlusKeyword = "plus";
		private const string PositiveSignNothingKeyword = "nothing";
		private int index = -1; // index of value axis represented in this property control
        private qualelia.View.Utility.UserStringCombobox customLabelEditor;
        private ManagerSettings settings;
        private ResourceSettings resSettings;
		private qualelia.View.Utility.DynValueEditor dynZeroLabelEditor;
		private qualelia.View.Utility.DynValueEditor dynMinEditor;
		private qualelia.View.Utility.DynValueEditor dynMaxEditor;
		private bool configurePreferences;
		private bool propertiesLoading;

        #region IViewPropertyControl Member

        public int ValueAxisIndex
        {
            get
            {
                return index;
            }
        }

        public string AxisName
        {
            get
            {
                return settings.acSettings.AxisSettingsList[index].name;
            }
        }

		public ControlAxisValue(ManagerSettings settings, int index, bool configurePreferences, qualelia.Client.View.IViewHost host)
		{
			InitializeComponent();

			if (index < 0 || index >= settings.acSettings.AxisSettingsList.Count)
				throw new Exception("Index is not correct");

			this.settings = settings;
			resSettings = settings.resourceSettings;
			this.index = index;
			this.configurePreferences = configurePreferences;
			var viewHost = (qualelia.Client.View.IViewHost3)host;
			dynZeroLabelEditor = ReplaceWithDynamicValueEditor(tbLabelZero, viewHost);
			dynMinEditor = ReplaceWithDynamicValueEditor(udManualMin, viewHost);
			dynMaxEditor = ReplaceWithDynamicValueEditor(udManualMax, viewHost);
			customLabelEditor = qualelia.View.Utility.ReplaceUtil.ReplaceControl(tbLabelCustom, new UserStringCombobox((qualelia.Client.View.IViewHost)viewHost));

			udManualMax.Maximum = Decimal.MaxValue;
			udManualMin.Maximum = Decimal.MaxValue;
			udManualMax.Minimum = Decimal.MinValue;
			udManualMin.Minimum = Decimal.MinValue;

			cbCustomColor.DrawItem += cbCustomColor_DrawItem;
			for (int i = 0; i < resSettings.colorPool.Length; i++)
				cbCustomColor.Items.Add("");

			cbLabelZero.Checked = false;
			lbLabel.Enabled = false;
			dynZeroLabelEditor.Enabled = false;

			Adjust();
			InitCbFormatPositiveNumbers();
		}

        private void Adjust()
        {
			int index = comboPosition.SelectedIndex;
            comboPosition.Items.Clear();

            if (settings.layoutSettings.baseAlign == HorizontalAlign.Left)
            {
                comboPosition.Items.Add(Properties.Resources.Left);
                comboPosition.Items.Add(Properties.Resources.Right);
            }
            else
            {
                comboPosition.Items.Add(Properties.Resources.Top);
                comboPosition.Items.Add(Properties.Resources.Bottom);
            }

            comboPosition.SelectedIndex = index;
        }

		private void InitCbFormatPositiveNumbers()
		{
			cbFormatPositiveNumbers.SelectedIndexChanged += cbFormatPositiveNumbers_SelectedIndexChanged;

			int indexFormatPositiveNumbers = ConvertPositiveSignToIndex(settings.acSettings.AxisSettingsList[index].positiveSign);

			cbFormatPositiveNumbers.SelectedIndex = indexFormatPositiveNumbers;
		}

		private static int ConvertPositiveSignToIndex(string sign)
		{
			var indexFormatPositiveNumbers = -1;
			if (sign.Equals(PositiveSignSpaceKeyword))
				indexFormatPositiveNumbers = 0;
			else if (sign.Equals(PositiveSignPlusKeyword))
				indexFormatPositiveNumbers = 1;
			else if (sign.Equals(PositiveSignNothingKeyword))
				indexFormatPositiveNumbers = 2;
			return indexFormatPositiveNumbers;
		}

		private qualelia.View.Utility.DynValueEditor ReplaceWithDynamicValueEditor(Control ctrl, qualelia.Client.View.IViewHost host)
		{
			var dynEditor = new qualelia.View.Utility.DynValueEditor((qualelia.Client.View.IViewHost2)(host as qualelia.Client.View.IViewHost2));
			dynEditor.Tree.Filter = qualelia.Client.View.ChannelTreeFilter.NumericalsOrConstants;

			dynEditor.Location = ctrl.Location;
			dynEditor.Size = ctrl.Size;
			dynEditor.TabIndex = ctrl.TabIndex;
			dynEditor.Anchor = ctrl.Anchor;
			dynEditor.Dock = ctrl.Dock;

			var parentControl = ctrl.Parent;
			parentControl.Controls.Remove(ctrl);
			parentControl.Controls.Add(dynEditor);
			ctrl.Dispose();

			dynEditor.Validating += dynEditor_Validating;
			errorProvider1.SetIconAlignment(dynEditor, ErrorIconAlignment.MiddleRight);

			return dynEditor;
		}

		void dynEditor_Validating(object sender, CancelEventArgs e)
		{
			if (dynZeroLabelEditor == null)
				return;

            double result;
			if (dynZeroLabelEditor.DynamicValue.IsStatic() && 
				!Double.TryParse(dynZeroLabelEditor.Value, out result))
			{
				e.Cancel = true;
				errorProvider1.SetError(dynZeroLabelEditor, Properties.Resources.OnlyDecimalValuesSupported);
			}
			else
				errorProvider1.Clear();
		}


		public void Selected()
		{
			LoadProperties();
		}

        public void UnSelected()
        {
            SaveProperties();
        }

        public void LoadProperties()
        {
			propertiesLoading = true;
            gbOverview.Text = Properties.Resources.Axis + " '" + settings.acSettings.AxisSettingsList[index].name + "'";
            tbNewAxisName.Text = settings.acSettings.AxisSettingsList[index].name;
            comboNotation.SelectedIndex = (int)settings.acSettings.AxisSettingsList[index].notation;
            comboPosition.SelectedIndex = (int)settings.acSettings.AxisSettingsList[index].prefPosition;
            cbLabelZero.Checked = settings.acSettings.AxisSettingsList[index].bLabelZero;
			dynZeroLabelEditor.DynamicValue = settings.acSettings.AxisSettingsList[index].dynamicZeroLabel;
			dynMinEditor.DynamicValue = settings.acSettings.AxisSettingsList[index].dynamicMin;
			dynMaxEditor.DynamicValue = settings.acSettings.AxisSettingsList[index].dynamicMax;

			cbForcePrecision.Checked = settings.acSettings.AxisSettingsList[index].decimalPlaces != -1;
			this.numDecimalPlaces.SetValue(Convert.ToDecimal(settings.acSettings.AxisSettingsList[index].decimalPlaces));
            this.ckFlip.Checked = settings.acSettings.AxisSettingsList[index].Flipped;

            radioMan.Checked = (settings.acSettings.AxisSettingsList[index].mode == ScalingMode.Manual);
            radioDynAuto.Checked = (settings.acSettings.AxisSettingsList[index].mode == ScalingMode.DynAuto);
            radioDynAutoInc.Checked = (settings.acSettings.AxisSettingsList[index].mode == ScalingMode.DynAutoInc);

            this.rbForegroundColor.Checked = (settings.acSettings.AxisSettingsList[index].ColorStyle == AxisValueColorStyle.Foreground);
            this.rbItemColor.Checked = (settings.acSettings.AxisSettingsList[index].ColorStyle == AxisValueColorStyle.Item);
            this.rbCustomColor.Checked = (settings.acSettings.AxisSettingsList[index].ColorStyle == AxisValueColorStyle.Custom);
            this.cbCustomColor.SelectedIndex = settings.acSettings.AxisSettingsList[index].CustomColorIndex;

            LoadLabelType(settings.acSettings.AxisSettingsList[index].LabelType, settings.acSettings.AxisSettingsList[index].CustomLabel);
            this.ckShowAxis.Checked = settings.acSettings.AxisSettingsList[index].ShowAxis;

			if (configurePreferences)
			{
				lbName.Visible = false;
				tbNewAxisName.Visible = false;
				tbLabelCustom.Visible = false;
				dynZeroLabelEditor.Visible = false;
                cbLabelZero.Visible = false;
			}

			InitCbFormatPositiveNumbers();
			propertiesLoading = false;

		}

		public void SaveProperties()
		{
			settings.acSettings.AxisSettingsList[index].notation = (Notation)comboNotation.SelectedIndex;
			settings.acSettings.AxisSettingsList[index].prefPosition = (Position)comboPosition.SelectedIndex;
            settings.acSettings.AxisSettingsList[index].LabelType = GetLabelType();
            settings.acSettings.AxisSettingsList[index].CustomLabel = customLabelEditor.UserString;

            settings.acSettings.AxisSettingsList[index].dynamicZeroLabel = dynZeroLabelEditor.DynamicValue;

            settings.acSettings.AxisSettingsList[index].dynamicMin = dynMinEditor.DynamicValue;
            settings.acSettings.AxisSettingsList[index].dynamicMax = dynMaxEditor.DynamicValue;

			settings.acSettings.AxisSettingsList[index].decimalPlaces = cbForcePrecision.Checked ? (int)numDecimalPlaces.Value : -1;
			settings.acSettings.AxisSettingsList[index].positiveSign = ConvertIndexToSign(cbFormatPositiveNumbers.SelectedIndex);
            settings.acSettings.AxisSettingsList[index].Flipped = this.ckFlip.Checked;

            if (radioMan.Checked)
                settings.acSettings.AxisSettingsList[index].mode = ScalingMode.Manual;
            else if (radioDynAuto.Checked)
                settings.acSettings.AxisSettingsList[index].mode = ScalingMode.DynAuto;
            else
                settings.acSettings.AxisSettingsList[index].mode = ScalingMode.DynAutoInc;

            if (rbForegroundColor.Checked)
                settings.acSettings.AxisSettingsList[index].ColorStyle = AxisValueColorStyle.Foreground;
            else if (rbItemColor.Checked)
                settings.acSettings.AxisSettingsList[index].ColorStyle = AxisValueColorStyle.Item;
            else
                settings.acSettings.AxisSettingsList[index].ColorStyle = AxisValueColorStyle.Custom;

            settings.acSettings.AxisSettingsList[index].CustomColorIndex = cbCustomColor.SelectedIndex;

            settings.acSettings.AxisSettingsList[index].ShowAxis = this.ckShowAxis.Checked;

			if (configurePreferences)
				settings.acSettings.AxisSettingsList[0].SaveToRegistry();
            
        }

        private AxisValueLabelType GetLabelType()
        {
            if (radioLabelNone.Checked) return AxisValueLabelType.None;
            if (radioLabelUnit.Checked) return AxisValueLabelType.Unit;
            return AxisValueLabelType.Custom;
        }

        private void LoadLabelType(AxisValueLabelType labelType, UserString customLabel)
        {
            switch (labelType)
            {
                case AxisValueLabelType.None:
                    radioLabelNone.Checked = true;
                    break;
                case AxisValueLabelType.Unit:
                    radioLabelUnit.Checked = true;
                    break;
                case AxisValueLabelType.Custom:
                    radioLabelCustom.Checked = true;
                    break;
            }

            customLabelEditor.UserString = new UserString(customLabel);
        }

        public void CancelProperties()
        {
           // nothing to do
        }

        public void CloseProperties()
        {
            // nothing to do
        }
        #endregion

        private void radioScale_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void tbNewAxisName_TextChanged(object sender, EventArgs e)
        {
            settings.acSettings.AxisSettingsList[index].name = tbNewAxisName.Text;
            gbOverview.Text = Properties.Resources.Axis + " '" + settings.acSettings.AxisSettingsList[index].name + "'";

            FDPropertiesForm fdForm = ParentForm as FDPropertiesForm;
            if (fdForm != null)
                fdForm.UpdateAxisNameOfSelectedNode();
        }

        

        private void cbLabelZero_CheckedChanged(object sender, EventArgs e)
        {
            settings.acSettings.AxisSettingsList[index].bLabelZero = cbLabelZero.Checked;

            if (cbLabelZero.Checked)
            {
                lbLabel.Enabled = true;
				dynZeroLabelEditor.Enabled = true;
            }
            else
            {
                lbLabel.Enabled = false;
				dynZeroLabelEditor.Enabled = false;
            }
        }

        private void cbCustomColor_DrawItem(Object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= resSettings.colorPool.Length)
                return;

            using (Brush myBrush = new SolidBrush(resSettings.colorPool[e.Index]))
            {
                // Fill each item with its color.
                e.Graphics.FillRectangle(myBrush, Rectangle.Inflate(e.Bounds, -2, -2));
            }
        }

        private void rbCustomColor_CheckedChanged(object sender, EventArgs e)
        {

        }

		private void cbForcePrecision_CheckedChanged(object sender, EventArgs e)
		{

		}

        private void radioLabelCustom_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void udManualMin_Validating(object sender, CancelEventArgs e)
        {
            if (this.udManualMax.Value - this.udManualMin.Value < 1E-6m)
            {
                udManualMax.SetValue(udManualMin.Value + 1E-6m);
                if (udManualMax.Value == udManualMax.Maximum)
                    udManualMin.SetValue(udManualMax.Value - 1E-6m);
            }
        }

        private void udManualMax_Validating(object sender, CancelEventArgs e)
        {
            if (this.udManualMax.Value - this.udManualMin.Value < 1E-6m)
            {
                udManualMin.SetValue(udManualMax.Value - 1E-6m);
                if (udManualMin.Value == udManualMin.Minimum)
                    udManualMax.SetValue(1E-6);
            }
        }

		private void cbFormatPositiveNumbers_SelectedIndexChanged(object sender, EventArgs e)
		{
			settings.acSettings.AxisSettingsList[index].positiveSign = ConvertIndexToSign(cbFormatPositiveNumbers.SelectedIndex);
		}

        private string ConvertIndexToSign(int index)
        {
            string positiveSign = "";
            switch (index)
            {
                case 0: // space
                    positiveSign = PositiveSignSpaceKeyword;
                    break;
                case 1: // plus
                    positiveSign = PositiveSignPlusKeyword;
                    break;
                case 2: // nothing
                    positiveSign = PositiveSignNothingKeyword;
                    break;
            }

            return positiveSign;
        }

        private void cbCustomColor_DropDown(object sender, EventArgs e)
        {
            rbCustomColor.Checked = true;
        }

		private void udManualMin_ValueChanged(object sender, EventArgs e)
		{
			if (!propertiesLoading)
				ChooseRadioMan();
		}

		private void udManualMax_ValueChanged(object sender, EventArgs e)
		{
			if (!propertiesLoading)
				ChooseRadioMan();
		}

		private void ChooseRadioMan()
		{
			radioMan.Checked = true;
		}

        private void tbLabelCustom_TextChanged(object sender, EventArgs e)
        {
            if (!propertiesLoading)
                ChooseRadioLabelCustom();
        }

        private void ChooseRadioLabelCustom()
        {
            radioLabelCustom.Checked = true;
        }

        private void tbLabelZero_TextChanged(object sender, EventArgs e)
        {
            if (!propertiesLoading)
                cbLabelZero.Checked = true;
        }

        private void numDecimalPlaces_ValueChanged(object sender, EventArgs e)
        {
            if (!propertiesLoading)
                cbForcePrecision.Checked = true;
        }
    }
}
