/*
 * Provides the property page for shape settings. The constructor that takes settings lets a
 * PropertyBinder replace each designer placeholder with a bound editor for one property. It keeps
 * references to the editors whose visibility or enabled state changes later. LoadProperties fills
 * the editors from the ShapeSettings, sets the control-point count and then calls EnableControls.
 * SaveProperties writes the values back through the binder and resizes the control points.
 * EnableControls also runs whenever the shape type, the blink mode or the blink check box changes,
 * so the page follows the current selection.
 */
using System.Windows.Forms;

using qualelia.View.Utility;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.UI.Binder;

namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
    using Properties = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

	public partial class SettingsControl : UserControl, IViewPropertyControl
	{
		/// <summary>
		/// Runs only InitializeComponent and leaves the fields null, so LoadProperties and
		/// SaveProperties need the other constructor.
		/// </summary>
		public SettingsControl()
		{
			InitializeComponent();
		}

		readonly ShapeSettings settings;
		readonly PropertyBinder propertyBinder;
		
		readonly ComboBox shapeType;
		readonly CheckBox blinkEnabled;
		readonly ComboBox blinkMode;
		readonly Control blinkColor;
		readonly Control blinkPeriod;
		readonly Control fillColor;
		readonly Control cornerRadius;
		readonly Control rotation;
		readonly Control fillGrade;
		readonly Control fillGradeDirection;
		
		public SettingsControl(ShapeSettings settings, object shortcutTag, IViewHost3 viewHost3)
		{
			InitializeComponent();

			this.settings = settings;

			propertyBinder = new PropertyBinder(viewHost3);
			// The casts require the binder to return a ComboBox or CheckBox for these properties;
			// otherwise they throw InvalidCastException.
			shapeType = (ComboBox)propertyBinder.BindAndReplaceControl(shapeTypePlaceholder, Properties.ShapeType);
			
			fillColor = propertyBinder.BindAndReplaceControl(fillColorPlaceholder, Properties.FillColor);

			// No reference is kept for these three editors, because EnableControls never changes
			// them.
			propertyBinder.BindAndReplaceControl(lineColorPlaceholder, Properties.LineColor);
			propertyBinder.BindAndReplaceControl(lineWidthPlaceholder, Properties.LineWidth);
			propertyBinder.BindAndReplaceControl(backColorPlaceholder, Properties.BackColor);
			cornerRadius = propertyBinder.BindAndReplaceControl(cornerRadiusPlaceholder, Properties.CornerRadius);
			rotation = propertyBinder.BindAndReplaceControl(rotationPlaceholder, Properties.Rotation);
			fillGrade = propertyBinder.BindAndReplaceControl(fillGradePlaceholder, Properties.FillGrade);
			fillGradeDirection = propertyBinder.BindAndReplaceControl(fillGradeDirectionPlaceholder, Properties.FillGradeDirection);

			blinkEnabled = (CheckBox)propertyBinder.BindAndReplaceControl(blinkEnabledPlaceholder, Properties.BlinkEnabled);
			blinkMode = (ComboBox)propertyBinder.BindAndReplaceControl(blinkModePlaceholder, Properties.BlinkMode);
			blinkColor = propertyBinder.BindAndReplaceControl(blinkColorPlaceholder, Properties.BlinkColor);
			blinkPeriod = propertyBinder.BindAndReplaceControl(blinkPeriodPlaceholder, Properties.BlinkPeriod);

			// The handlers are attached after binding, so they hook the replacement controls and
			// not the placeholders.
			blinkMode.SelectedIndexChanged += (sender, args) => { EnableControls(); };
			shapeType.SelectedIndexChanged += (sender, args) => { EnableControls(); };
			blinkEnabled.CheckedChanged += (sender, args) => { EnableControls(); };
		}

		void EnableControls()
		{
			// Combo indexes are cast straight to enums, so the item order must match ShapeType and
			// BlinkMode.
			ShapeType shapeType = (ShapeType)this.shapeType.SelectedIndex;
			bool blinkEnabled = this.blinkEnabled.Checked;
			BlinkMode blinkMode = (BlinkMode)this.blinkMode.SelectedIndex;

			// A line shows control points and hides the fill editors. A polygon shows control
			// points and rotation. Only a rectangle shows corner radius.
			var showControlPoints = shapeType == ShapeType.Line;

			cornerRadius.Visible = (shapeType == ShapeType.Rectangle);
			label9.Visible = cornerRadius.Visible;
			label6.Visible = cornerRadius.Visible;

			udControlPoints.Visible = showControlPoints || (shapeType == ShapeType.Polygon);
			label5.Visible = udControlPoints.Visible;

			rotation.Visible = (shapeType == ShapeType.Polygon);
			label10.Visible = rotation.Visible;

			fillGrade.Visible = !showControlPoints;
			label11.Visible = !showControlPoints;

			fillGradeDirection.Visible = !showControlPoints;
			label16.Visible = !showControlPoints;

			fillColor.Visible = !showControlPoints;
			label4.Visible = !showControlPoints;


			this.blinkMode.Enabled = blinkEnabled && !showControlPoints;
			blinkColor.Enabled = blinkEnabled && (blinkMode == BlinkMode.BlinkColor) && !showControlPoints;

			// For a line with blinking on, the mode is forced to BlinkTransparent. The index
			// change raises SelectedIndexChanged and runs this method once more; that second pass
			// sets the same index, so no further event follows.
			if (showControlPoints && blinkEnabled)
			{
				this.blinkMode.SelectedIndex = (int)BlinkMode.BlinkTransparent;
			}

			// The blink period depends only on the check box, so it stays enabled for lines too.
			blinkPeriod.Enabled = blinkEnabled;
		}

		#region IViewPropertyControl Members

		public void LoadProperties()
		{
			propertyBinder.LoadSettings(settings);
			// The control-point count is not bound by the binder and is set by hand; a count
			// outside the NumericUpDown's range makes this assignment throw.
			udControlPoints.Value = settings.ControlPoints.Count;
			EnableControls();
		}

		public void SaveProperties()
		{
			propertyBinder.SaveSettings(settings);
			// Resizes the control points after the binder has written the other properties.
			settings.SetNumberOfControlPoints((int)udControlPoints.Value);
		}

		/// <summary>
		/// Cancel and close do nothing; edits reach the settings only through SaveProperties.
		/// </summary>
		public void CancelProperties()
		{
		}

		public void CloseProperties()
		{
		}

		#endregion
	}
}
