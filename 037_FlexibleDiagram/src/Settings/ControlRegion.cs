/*
 * Edits one region item's ItemRegionSettings: the base and value axes, dynamic
 * left/right/top/bottom bounds, color, draw position, opacity, full or limited width and height,
 * and name. The constructor binds the two axis combo boxes to the axis lists in managerSettings
 * and swaps four designer text boxes for DynValueEditor controls. LoadProperties copies settings
 * into the controls and SaveProperties copies them back. Name, draw position and x-axis changes
 * are also written at once by event handlers, and bIsFirst keeps the x-axis handler from writing
 * while the combo boxes are being bound.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace FlexibleDiagram.Settings
{
	internal partial class ControlRegion : System.Windows.Forms.UserControl, qualelia.View.Utility.IViewPropertyControl, FlexibleDiagram.IControlItem
	{

		private ManagerSettings managerSettings;
		private ItemRegionSettings settings;

		private DynValueEditor dynValueLeft;
		private DynValueEditor dynValueRight;
		private DynValueEditor dynValueTop;
		private DynValueEditor dynValueBottom;

		/// <summary>
		/// True from construction until the first LoadProperties ends, and again while each later
		/// LoadProperties runs, so axis selection events
		/// raised while the combo boxes are bound do not overwrite settings.XAxis.
		/// </summary>
		bool bIsFirst = false;

		#region C'tor
		//---------------------------------------------------------------------
		public ControlRegion(ManagerSettings managerSettings, ItemRegionSettings settings, bool configurePreferences,
			qualelia.Client.View.IViewHost host)
		{
			InitializeComponent();
			this.managerSettings = managerSettings;
			this.settings = settings;
			// Set before binding DataSource, because binding raises SelectedIndexChanged, which
			// would otherwise write index 0 into settings.XAxis.
			bIsFirst = true;

			//create resources
			cbxAxis.DataSource = managerSettings.abSettings.AxisSettingsList;
			cbyAxis.DataSource = managerSettings.acSettings.AxisSettingsList;
			cbxAxis.DropDownStyle = ComboBoxStyle.DropDownList;
			cbyAxis.DropDownStyle = ComboBoxStyle.DropDownList;

			//replace textboxes with dyntextbox
			dynValueLeft = ReplaceWithDynamicValueEditor(tbBetweenWidth, host as qualelia.Client.View.IViewHost2);
			dynValueRight = ReplaceWithDynamicValueEditor(tbAndWidth, host as qualelia.Client.View.IViewHost2);
			dynValueTop = ReplaceWithDynamicValueEditor(tbTop, host as qualelia.Client.View.IViewHost2);
			dynValueBottom = ReplaceWithDynamicValueEditor(tbBottom, host as qualelia.Client.View.IViewHost2);

			// Defaults shown until LoadProperties applies the stored flags.
			rbFullWidth.Checked = true;
			rbFullHeight.Checked = true;

			this.numDrawPosition.Increment = 1.0m;
		}


		/// <summary>
		/// Copies location, size, tab index and anchor onto a new DynValueEditor, then swaps it
		/// into the old control's parent. ctrl.Parent must be non-null, which holds for the text
		/// boxes the designer placed in gbWidth and gbHeight.
		/// </summary>
		private DynValueEditor ReplaceWithDynamicValueEditor(Control ctrl, qualelia.Client.View.IViewHost host)
		{
			var newCtrl = new DynValueEditor(host as qualelia.Client.View.IViewHost2);
			newCtrl.Location = ctrl.Location;
			newCtrl.Size = ctrl.Size;
			newCtrl.TabIndex = ctrl.TabIndex;
			newCtrl.Anchor = ctrl.Anchor;

			var parentForm = ctrl.Parent;
			parentForm.Controls.Remove(ctrl);
			parentForm.Controls.Add(newCtrl);

			// The designer fields such as tbTop keep pointing at this disposed box, so only the
			// returned editor is usable afterwards.
			ctrl.Dispose();

			return newCtrl;
		}
		#endregion //C'tor

		#region IViewPropertyControl
		//---------------------------------------------------------------------
		public void LoadProperties()
		{
			bIsFirst = true;
			// Clearing the source first makes the combo box rebind even when the same list
			// instance is assigned again, so added or removed axes show up.
			cbxAxis.DataSource = null;
			cbxAxis.DataSource = managerSettings.abSettings.AxisSettingsList;
			cbyAxis.DataSource = null;
			cbyAxis.DataSource = managerSettings.acSettings.AxisSettingsList;

			// Clamps a stale index to the last item: with 2 axes, XAxis 5 becomes 1. With no axes
			// it becomes -1 and no selection is made.
			if (settings.XAxis > cbxAxis.Items.Count - 1)
			{
				settings.XAxis = cbxAxis.Items.Count - 1;
			}
			if (cbxAxis.Items.Count > 0)
			{
				cbxAxis.SelectedIndex = settings.XAxis;
			}
			if (settings.YAxis > cbyAxis.Items.Count - 1)
			{
				settings.YAxis = cbyAxis.Items.Count - 1;
			}
			if (cbyAxis.Items.Count > 0)
			{
				cbyAxis.SelectedIndex = settings.YAxis;
			}
			dynValueLeft.DynamicValue = settings.DynLeft;
			dynValueRight.DynamicValue = settings.DynRight;
			dynValueTop.DynamicValue = settings.DynTop;
			dynValueBottom.DynamicValue = settings.DynBottom;
			btnColor.SelectedColor = settings.Color;
			numDrawPosition.Value = settings.DrawPosition;
			// TrackBar throws if Intensity lies outside 0..100, just as numDrawPosition does
			// outside ±100000.
			trackbOpacity.Value = settings.Intensity;

			// The flags have opposite sense: BindToTicks true means limited width, while
			// FullHeight true means full height.
			rbFullWidth.Checked = !settings.BindToTicks;
			rbWidthLimited.Checked = settings.BindToTicks;
			rbFullHeight.Checked = settings.FullHeight;
			rbHeightLimited.Checked = !settings.FullHeight;

			gbOverview.Text = Properties.Resources.Region + " '" + settings.Name + "'";
			tbChangeName.Text = settings.Name;

			tTOpacity.SetToolTip(trackbOpacity, trackbOpacity.Value.ToString() + "%");

			bIsFirst = false;
		}

		public void SaveProperties()
		{

			settings.DynRight = dynValueRight.DynamicValue;
			settings.DynLeft = dynValueLeft.DynamicValue;
			settings.DynTop = dynValueTop.DynamicValue;
			settings.DynBottom = dynValueBottom.DynamicValue;
			settings.Color = btnColor.SelectedColor;
			
			if (cbxAxis.Items.Count > 0)
			{
				// This may be -1 when nothing is selected, and it is stored unchanged.
				settings.XAxis = cbxAxis.SelectedIndex;
			}
			else
			{
				settings.XAxis = 0;
			}
			if (cbyAxis.Items.Count > 0)
			{
				settings.YAxis = cbyAxis.SelectedIndex;
			}
			else
			{
				settings.YAxis = 0;
			}
			// The cast drops any fractional part of the decimal.
			settings.DrawPosition = (int)numDrawPosition.Value;
			settings.Intensity = trackbOpacity.Value;
			
			settings.BindToTicks = !rbFullWidth.Checked;
			settings.FullHeight = rbFullHeight.Checked;

		}

		public void CancelProperties()
		{
			
		}

		public void CloseProperties()
		{

		}
		#endregion //IViewPropertyControl

		#region Eventhandler
		//---------------------------------------------------------------------

		private void tbChangeName_TextChanged(object sender, System.EventArgs e)
		{
			// The name is saved on every keystroke rather than in SaveProperties. Doubling "&"
			// makes the group box show a literal ampersand instead of a mnemonic.
			settings.Name = tbChangeName.Text;
			gbOverview.Text = Properties.Resources.Region + " '" + settings.Name.Replace("&", "&&") + "'";

			var parentForm = this.ParentForm as FDPropertiesForm;
			if (parentForm != null)
			{
				parentForm.UpdateItemNameOfSelectedNode();
			}
		}

		private void cbxAxis_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int newIndex = cbxAxis.SelectedIndex;
			// Only the x-axis combo box has this handler, so YAxis changes only in SaveProperties.
			if (!bIsFirst)
				settings.XAxis = newIndex;
			// The index is -1 for an empty or unbound list, which would fail the list indexing
			// below.
			if (newIndex < 0)
				return;
			AxisBaseSettings absettings =
				managerSettings.abSettings.AxisSettingsList[newIndex];

			lbBaseRange.Text = string.Format(Properties.Resources.Range,
				absettings.ManualMin, absettings.ManualMax);
		}

		private void numDrawPosition_ValueChanged(object sender, System.EventArgs e)
		{
			settings.DrawPosition = (int)numDrawPosition.Value;

			var parentForm = this.ParentForm as FDPropertiesForm;
			if (parentForm != null)
			{
				parentForm.UpdateItemNameOfSelectedNode();
			}
		}

		private void trackbOpacity_Scroll(object sender, System.EventArgs e)
		{
			// Snaps to a multiple of TickFrequency (10): 37 gives 3.7, rounded to 4, so 40.
			// Math.Round rounds halves to even, so 45 gives 40 and 35 gives 40.
			int iChange = System.Convert.ToInt32(System.Math.Round((double)((double)trackbOpacity.Value / (double)trackbOpacity.TickFrequency)));
			trackbOpacity.Value = iChange * trackbOpacity.TickFrequency;
			tTOpacity.SetToolTip(trackbOpacity, trackbOpacity.Value.ToString() + "%");
		}
		#endregion Eventhandler

		#region IControlItem Members

		/// <summary>
		/// Returns the same settings instance passed to the constructor, which this control edits
		/// in place.
		/// </summary>
		public IItemSettings ItemSettings
		{
			get { return settings; }
		}

		#endregion
	}
}
