/*
 * Edits a FillColor in a WinForms control. A combo chooses solid or gradient, and either a color
 * button or a gradient editor, both created in code and swapped in for designer placeholders, is
 * shown to match. Value builds a new FillColor from whichever editor the combo selects. Setting
 * Value picks the mode from the blend's color count. The type and the direction are read and
 * written as combo indexes cast to the enums, so the combo item order must match the enum values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
	public partial class FillColorEditor : UserControl
	{

		public FillColorEditor()
		{
			InitializeComponent();
			// This must follow InitializeComponent, because the placeholders only exist after it
			// has run.
			PlaceControlAtPlaceholder(solidColorEditor, solidColorPlaceholder);
			PlaceControlAtPlaceholder(gradientEditor, gradientPlaceholder);
			ShowDetails();
		}

		public FillColor Value
		{
			get
			{
				return new FillColor
				{
					ColorBlend = FillColorType == FillColorType.Solid ? GetSolidColorAsBlend() : gradientEditor.Blend,
					GradientDirection = GradientDirection,
				};
			}
			set
			{
				// An empty blend throws. A single color selects solid mode and sets the color
				// button. More colors select gradient mode and pass the blend on whole.
				if (value.ColorBlend.Colors.Length == 0)
				{
					throw new Exception("Invalid color blend set to ColorBlendEditor");
				}
				else if (value.ColorBlend.Colors.Length == 1)
				{
					// Changing the combo index raises SelectedIndexChanged, which runs ShowDetails
					// and swaps the visible editor.
					FillColorType = FillColorType.Solid;
					solidColorEditor.SelectedColor = value.ColorBlend.Colors[0];
				}
				else
				{
					FillColorType = FillColorType.Gradient;
					gradientEditor.Blend = value.ColorBlend;
				}
				GradientDirection = value.GradientDirection;
			}
		}

		private ColorBlend GetSolidColorAsBlend()
		{
			return new ColorBlend { Colors = new Color[] { solidColorEditor.SelectedColor }, Positions = new float[] { 0 } };
		}

		private readonly ButtonColorEdit solidColorEditor = new ButtonColorEdit();
		private readonly GradientEditControl gradientEditor = new GradientEditControl();
		private bool enabled = true;

		private GradientDirection GradientDirection
		{
			get { return (GradientDirection)gradientDirection.SelectedIndex; }
			set { gradientDirection.SelectedIndex = (int)value; }
		}
		/// <summary>
		/// Hides the base Enabled. Setting it toggles the two editors and the type combo instead of
		/// the whole control.
		/// </summary>
		public new bool Enabled
		{
			get { return enabled; }
			set
			{
				enabled = value;
				solidColorEditor.Enabled = value;
				gradientEditor.Enabled = value;
				fillColorType.Enabled = value;
			}
		}

		/// <summary>
		/// Copies the placeholder's location, size, anchor and tab order to the real control, then
		/// removes the placeholder.
		/// </summary>
		private void PlaceControlAtPlaceholder(Control control, Control placeholder)
		{
			control.Location = placeholder.Location;
			control.Size = placeholder.Size;
			control.Anchor = placeholder.Anchor;
			control.TabIndex = placeholder.TabIndex;
			Controls.Add(control);
			Controls.Remove(placeholder);
		}

		private FillColorType FillColorType
		{
			get { return (FillColorType)fillColorType.SelectedIndex; }
			set { fillColorType.SelectedIndex = (int)value; }
		}

		/// <summary>
		/// The direction combo is shown only in gradient mode, together with the gradient editor.
		/// </summary>
		private void ShowDetails()
		{
			solidColorEditor.Visible = FillColorType == FillColorType.Solid;
			gradientEditor.Visible = FillColorType == FillColorType.Gradient;

			gradientDirection.Visible = FillColorType == FillColorType.Gradient;
		}

		private void brushStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			ShowDetails();
		}
	}
}
