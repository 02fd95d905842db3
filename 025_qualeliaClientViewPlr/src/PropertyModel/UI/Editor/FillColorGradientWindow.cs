/*
 * Dialog for editing a gradient fill. A GradientEditControl is placed in the designer's panel, and
 * a combo box picks the gradient direction. The FillColor property converts between a FillColor
 * and these two controls. The OK and Cancel buttons only set DialogResult, which closes the form
 * when it is shown modally.
 */
namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    using System;
    using System.Windows.Forms;

    using System.Drawing.Drawing2D;
    using Client.View.Plr.ViewObjects.Shape;
    using qualelia.View.Utility;

    public partial class FillColorGradientWindow : Form
    {
        private readonly GradientEditControl gradientEditControl;

        public FillColorGradientWindow()
        {
            InitializeComponent();
            this.gradientEditControl = new GradientEditControl();
            ReplaceUtil.ReplaceControl(panel, gradientEditControl);
        }

        public FillColor FillColor
        {
            get
            {
                // The direction is cast from the combo position, so the combo items must be in the
                // same order as GradientDirection's numeric values.
                return new FillColor
                {
                    ColorBlend = this.gradientEditControl.Blend,
                    GradientDirection = (GradientDirection)this.cbDirection.SelectedIndex
                };
            }

            set
            {
                // A single-color blend is widened to two stops of that color at positions 0 and 1
                // before it reaches the gradient editor. For example, one red stop becomes red at
                // 0.0 and red at 1.0.
                if (value.ColorBlend.Colors.Length == 1)
                {
                    var color = value.ColorBlend.Colors[0];
                    var newBlend = new ColorBlend
                    {
                        Colors = new[] { color, color },
                        Positions = new[] { 0.0f, 1.0f }
                    };
                    this.gradientEditControl.Blend = newBlend;
                }
                else
                {
                    this.gradientEditControl.Blend = value.ColorBlend;
                }

                // The inverse of the getter's cast: the direction's number selects the combo item
                // at that index.
                this.cbDirection.SelectedIndex = (int)value.GradientDirection;
            }
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
