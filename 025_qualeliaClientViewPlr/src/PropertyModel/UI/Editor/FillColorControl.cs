/*
 * Edits a fill colour. FillColorButton paints the selected ColorBlend as a swatch: solid for one
 * colour, a horizontal gradient for more. FillColorControl keeps a working FillColor cloned from
 * the property it receives. Clicking the swatch opens a solid colour dialog or a gradient window,
 * depending on the fill type. The mode button's menu switches the type and then opens the matching
 * dialog. After an accepted dialog the control raises Changed and refreshes the swatch. Value
 * returns a new property carrying the working FillColor.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using qualelia.Client.View.Plr.ViewObjects.Shape;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    class FillColorButton : Button
    {
        /// <summary>
        /// Starts as a single black colour at position 0, matching the designer's initial value, so
        /// CreateBrush always has a Colors[0] before any blend is assigned.
        /// </summary>
        private ColorBlend selectedColorBlend = new ColorBlend(1) { Colors = new Color[] { Color.Black }, Positions = new float[] { 0.0F } };

        public FillColorButton()
        {
            this.Text = string.Empty;
        }

        public ColorBlend SelectedColorBlend
        {
            get
            {
                return this.selectedColorBlend;
            }
            set
            {
                this.selectedColorBlend = value;
                // Forces a repaint so the swatch shows the new blend at once.
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // A null blend leaves only the plain button face.
            if (this.selectedColorBlend == null)
                return;

            // For a 30 by 20 client area the outline is (3,3,23,13), and the fill below shrinks to
            // (4,4,22,12) so it sits inside the outline's left and top edges.
            Rectangle rect = new Rectangle(3, 3, this.ClientSize.Width - 7, this.ClientSize.Height - 7);
            e.Graphics.DrawRectangle(Pens.Black, rect);
            rect.X += 1;
            rect.Y += 1;
            rect.Width -= 1;
            rect.Height -= 1;
            using (var brush = this.CreateBrush(rect))
            {
                e.Graphics.FillRectangle(brush, rect);
            }
        }

        private Brush CreateBrush(Rectangle rectangle)
        {
            if (this.selectedColorBlend.Colors.Length > 1)
            {
                // Both colours here are placeholders; InterpolationColors replaces them, and GDI+
                // requires its positions to start at 0 and end at 1.
                LinearGradientBrush brush = new LinearGradientBrush(rectangle, Color.White, Color.White, LinearGradientMode.Horizontal);
                brush.InterpolationColors = this.selectedColorBlend;
                return brush;
            }

            // A single colour gives a solid brush; an empty Colors array would throw here.
            return new SolidBrush(this.selectedColorBlend.Colors[0]);
        }
    }

    public partial class FillColorControl : UserControl
    {
        private Property property;
        /// <summary>
        /// Working copy edited by the dialogs; Value's getter passes this object itself, not a
        /// clone.
        /// </summary>
        private FillColor fillColor;

        public FillColorControl()
        {
            InitializeComponent();
        }

        public Property Value
        {
            get => property.NewPropertyWithValue(fillColor);
            set
            {
                property = value;
                // Edits go to the result of Clone rather than to the FillColor held by the
                // incoming property.
                fillColor = ((FillColor)property.Value).Clone();
                this.fillColorButton.SelectedColorBlend = this.fillColor.ColorBlend;
            }
        }

        public event EventHandler Changed;

        private void fillColorButton_Click(object sender, EventArgs e)
        {
            this.OpenDetailWindow();
        }

        private void btMode_Click(object sender, EventArgs e)
        {
            ContextMenu ctxMenu = new ContextMenu();

            // solid
            MenuItem miSolid = new MenuItem("Solid")
            {
                Checked = fillColor.FillColorType == FillColorType.Solid
            };
            miSolid.Click += (o, args) =>
            {
                // The type change is kept and the swatch updated even if the dialog that follows
                // is cancelled, and in that case no Changed is raised.
                this.fillColor.FillColorType = FillColorType.Solid;
                this.fillColorButton.SelectedColorBlend = this.fillColor.ColorBlend;
                this.OpenDetailWindow();
            };
            ctxMenu.MenuItems.Add(miSolid);

            // gradient
            MenuItem miGradient = new MenuItem(qualelia.Client.View.Plr.Properties.Resources.FillColorControl_btMode_Click_Gradient)
            {
                Checked = fillColor.FillColorType == FillColorType.Gradient
            };
            miGradient.Click += (o, args) =>
            {
                this.fillColor.FillColorType = FillColorType.Gradient;
                this.fillColorButton.SelectedColorBlend = this.fillColor.ColorBlend;
                this.OpenDetailWindow();
            };
            ctxMenu.MenuItems.Add(miGradient);

            // show menu
            ctxMenu.Show(btMode, new Point(0, this.btMode.Height + 1));
        }

        private void OpenDetailWindow()
        {
            // Solid edits the colour in place; gradient takes a whole new FillColor back from its
            // window.
            if (this.fillColor.FillColorType == FillColorType.Solid)
            {
                // solid color dialog
                Color prevColor = this.fillColor.SolidColor;
                var dialog = qualelia.View.Utility.StandardColorDialog.GetInstance();
                dialog.Color = prevColor;
                // Changed fires only on OK, so cancelling leaves the colour and listeners
                // untouched.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.fillColor.SolidColor = dialog.Color;
                    Changed?.Invoke(this, new EventArgs());
                }
            }
            else
            {
                // gradient color dialog
                var dialog = new FillColorGradientWindow();
                dialog.FillColor = this.fillColor;

                // Cancel returns early and skips the swatch refresh, since the working value is
                // unchanged.
                if (dialog.ShowDialog(this) != DialogResult.OK) return;

                this.fillColor = dialog.FillColor;
                Changed?.Invoke(this, new EventArgs());
            }

            // Reached after the solid dialog whether it was accepted or not, and after an accepted
            // gradient window.
            this.fillColorButton.SelectedColorBlend = this.fillColor.ColorBlend;
        }

        /// <summary>
        /// With btMode.Left 100 and disabledImage.Right 20: when enabled the swatch spans left 3,
        /// width 96; when disabled the lock shows and the swatch shifts to left 21, width 78, so
        /// both layouts stop 1 pixel before the mode button.
        /// </summary>
        private void FillColorControl_EnabledChanged(object sender, EventArgs e)
        {
            disabledImage.Visible = !Enabled;
            fillColorButton.Left = Enabled ? 3 : disabledImage.Right + 1;
            fillColorButton.Width = btMode.Left - 1 - fillColorButton.Left;
        }
    }
}
