/*
 * A WinForms control that paints a two-color gradient with a 3D border, an image at the right edge
 * for some license states, and its Text with a soft drop shadow. Setting LicenseState picks a
 * color pair and rebuilds the brush. For the missing-plugins state it also attaches a tooltip
 * built from a resource format string and TooltipParameter. UpdateBrush creates the background
 * brush from the current size and colors; it runs on color, gradient-mode and state changes and on
 * every resize, and OnPaint only uses it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace qualelia.Controls
{
    /// <summary>
    /// Owns the background brush, the images and the optional tooltip. State, colors and mode are
    /// pushed into the brush through UpdateBrush.
    /// </summary>
    public class LicensePanel : Control
    {
        /// <summary>
        /// Brush for background
        /// </summary>
        protected Brush backgroundBrush;

        /// <summary>
        /// Current license state
        /// </summary>
        protected enum_licensestate licenseState;

        /// <summary>
        /// Image for no license
        /// </summary>
        protected Image noLicenseImage;

        /// <summary>
        /// Icon of lock
        /// </summary>
        protected Icon lockIcon;

        /// <summary>
        /// Image for demo license
        /// </summary>
        protected Image demoLicenseImage;

        /// <summary>
        /// Image for missing plugins
        /// </summary>
        protected Image missingPluginsImage;

        /// <summary>
        /// Parameter to add in tooltip message
        /// </summary>
        protected string tooltipParameter;

        /// <summary>
        /// Tooltip shown when plugins are missing
        /// </summary>
        protected ToolTip toolTip;

        /// <summary>
        /// The first gradient color.
        /// </summary>
        [DefaultValue(typeof(Color), "White"), Description("The first gradient color."), Category("Appearance")]
        public Color BrushColor
        {
            // The first gradient color is shared with LicenseState, which overwrites it on each
            // state change.
            get { return color1; }
            set
            {
                color1 = value;
                UpdateBrush(); Invalidate();
            }
        }

        /// <summary>
        /// The second gradient color.
        /// </summary>
        [DefaultValue(typeof(Color), "Blue"), Description("The second gradient color."), Category("Appearance")]
        public Color BrushColor2
        {
            get { return color2; }
            set
            {
                color2 = value;
                UpdateBrush(); Invalidate();
            }
        }

        /// <summary>
        /// Set Licensestate. Changes colors and the tooltip
        /// </summary>
        public enum_licensestate LicenseState
        {
            get { return this.licenseState; }
            set
            {
                // The constructor starts in Licensed, so assigning Licensed first changes nothing
                // and sets no tooltip.
                if (this.licenseState == value)
                {
                    return;
                }

                // res stays null for every state except missing plugins, and the tooltip handling
                // below depends on that. Values not listed in the switch keep the current colors.
                string res = null;
                this.licenseState = value;
                switch (this.licenseState)
                {
                    case enum_licensestate.Licensed:
                        color1 = Color.RoyalBlue;
                        color2 = Color.LightCyan;
                        break;
                    case enum_licensestate.Unlicensed:
                        color1 = Color.Crimson;
                        color2 = Color.MistyRose;
                        break;
                    case enum_licensestate.Expired:
                        color1 = Color.Crimson;
                        color2 = Color.MistyRose;
                        break;
                    case enum_licensestate.LicenseError:
                        color1 = Color.Orange;
                        color2 = Color.LightYellow;
                        break;
                    case enum_licensestate.LicensedButMissingPlugins:
                        color1 = Color.Crimson;
                        color2 = Color.MistyRose;
                        // TooltipParameter is read only at this moment. Changing it later does not
                        // update the tooltip until the state changes again.
                        res = string.Format(qualelia.Client.IOManagerResources._5384, this.tooltipParameter);
                        break;
                    default:
                        break;
                }

                // The brush is rebuilt before the repaint so the new colors are used.
                UpdateBrush();
                Invalidate();

                // The tooltip is created lazily for the missing-plugins state. It is disposed and
                // dropped on any other state, so no stale text remains.
                if (!string.IsNullOrEmpty(res))
                {
                    if (this.toolTip == null)
                    {
                        this.toolTip = new ToolTip();
                    }
                    this.toolTip.SetToolTip(this, res);
                }
                else
                {
                    if (this.toolTip != null)
                    {
                        this.toolTip.Dispose();
                        this.toolTip = null;
                    }
                }
            }
        }

        /// <summary>
        /// text to show
        /// </summary>
        public override string Text
        {
            // Text is drawn in OnPaint rather than by the base control, so setting it must trigger
            // a repaint.
            get { return base.Text; }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Parameter to add in tooltip message
        /// </summary>
        public string TooltipParameter
        {
            get { return this.tooltipParameter; }
            set
            {
                // Null or empty becomes "". Any other value gets a leading space if it lacks one,
                // so "abc" is stored as " abc" and " abc" stays unchanged.
                if (string.IsNullOrEmpty(value))
                {
                    this.tooltipParameter = "";
                    return;
                }

                if (!value.StartsWith(" "))
                {
                    this.tooltipParameter = " " + value;
                    return;
                }

                this.tooltipParameter = value;
            }
        }

        /// <summary>
        /// Gradient Mode
        /// </summary>
        [DefaultValue(typeof(LinearGradientMode), "ForwardDiagonal"), Description("Gradient Mode"), Category("Appearance")]
        public LinearGradientMode GradientMode
        {
            get { return this.gradientMode; }
            set
            {
                this.gradientMode = value;
                this.UpdateBrush(); Invalidate();
            }
        }

        /// <summary>
        /// BorderStyle
        /// </summary>
        [DefaultValue(typeof(Border3DStyle), "Bump"), Description("BorderStyle"), Category("Appearance")]
        public Border3DStyle BorderStyle3D
        {
            get { return this.borderStyle; }
            set
            {
                // The border does not affect the brush, so a repaint is enough.
                this.borderStyle = value; Invalidate();
            }
        }

        /// <summary>
        /// Hidden from the designer: it always reads Color.Empty and ignores assignments, because
        /// the background comes only from the gradient brush.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BackColor
        {
            get { return Color.Empty; }
            set { }
        }

        /// <summary>
        /// Field initializers run before the constructor body, which replaces both colors with the
        /// Licensed pair.
        /// </summary>
        protected Color color1 = Color.Blue;
        protected Color color2 = Color.White;
        protected LinearGradientMode gradientMode = LinearGradientMode.ForwardDiagonal;
        protected Border3DStyle borderStyle = Border3DStyle.Bump;

        public LicensePanel()
        {
            this.color1 = Color.RoyalBlue;
            this.color2 = Color.LightCyan;
            this.lockIcon = global::ImageHelper.LoadIcon("Lock.ico", 32, 32);
            this.noLicenseImage = global::ImageHelper.LoadImage("NoLicense.png");
            this.demoLicenseImage = global::ImageHelper.LoadImage("DemoLicense.png");
            this.missingPluginsImage = qualelia.Client.IOManagerResources.x;
            this.tooltipParameter = "";
            this.licenseState = enum_licensestate.Licensed;

            // Opaque skips the background erase because PaintBackground fills the whole client
            // area. The drawing is double-buffered and fully redrawn on resize.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.toolTip != null)
                {
                    this.toolTip.Dispose();
                    this.toolTip = null;
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The gradient spans the whole control. At zero width or height a gradient rectangle
        /// cannot be built, so a solid brush in the first color is used instead. The previous brush
        /// is disposed first, since each call replaces it.
        /// </summary>
        protected void UpdateBrush()
        {
            if (this.backgroundBrush != null)
            {
                this.backgroundBrush.Dispose();
            }

            if (Width != 0 && Height != 0)
            {
                this.backgroundBrush = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), color1, color2, this.gradientMode);
            }
            else
            {
                this.backgroundBrush = new SolidBrush(color1);
            }
        }

        /// <summary>
        /// The state image is right-aligned 4 px from the edge and centered vertically. Example:
        /// height 40 with a 16 px image puts its top at 12. Licensed draws no image.
        /// </summary>
        protected void PaintBackground(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rect = new Rectangle(0, 0, Width, Height);
            g.FillRectangle(this.backgroundBrush, rect);
            ControlPaint.DrawBorder3D(g, rect, this.borderStyle);

            if (this.licenseState == enum_licensestate.Expired)
            {
                Rectangle imageRect = new Rectangle(Width - this.noLicenseImage.Width - 4, Height / 2 - this.noLicenseImage.Height / 2, this.noLicenseImage.Width, this.noLicenseImage.Height);
                g.DrawImageUnscaled(this.noLicenseImage, imageRect);
            }
            else if (this.licenseState == enum_licensestate.Unlicensed)
            {
                Rectangle imageRect = new Rectangle(Width - this.lockIcon.Width - 4, Height / 2 - this.lockIcon.Height / 2, this.lockIcon.Width, this.lockIcon.Height);
                g.DrawIconUnstretched(this.lockIcon, imageRect);
            }
            else if (this.licenseState == enum_licensestate.LicenseError)
            {
                Rectangle imageRect = new Rectangle(Width - this.demoLicenseImage.Width - 4, Height / 2 - this.demoLicenseImage.Height / 2, this.demoLicenseImage.Width, this.demoLicenseImage.Height);
                g.DrawImageUnscaled(this.demoLicenseImage, imageRect);
            }
            else if (this.licenseState == enum_licensestate.LicensedButMissingPlugins)
            {
                Rectangle imageRect = new Rectangle(Width - this.missingPluginsImage.Width - 4, Height / 2 - this.missingPluginsImage.Height / 2, this.missingPluginsImage.Width, this.missingPluginsImage.Height);
                g.DrawImageUnscaled(this.missingPluginsImage, imageRect);
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            PaintBackground(e);

            // Shadow text
            if (ClientSize.Width / 2 != 0 && ClientSize.Height / 2 != 0)
            {
                // A zero-sized bitmap cannot be created, so a control narrower or shorter than 2
                // px paints only the background and no text. Text is drawn at half scale into a
                // half-size bitmap. The matrix maps the origin (10, 3) to (7, 3.5), and stretching
                // the bitmap back to full size puts the shadow at (14, 7): 4 px down and right,
                // and blurred by the bicubic scaling.
                Bitmap shadowBitmap = new Bitmap(ClientSize.Width / 2, ClientSize.Height / 2);
                Graphics shadowGraphics = Graphics.FromImage(shadowBitmap);
                shadowGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                Matrix m = new Matrix(0.5f, 0, 0, 0.5f, 2, 2);
                shadowGraphics.Transform = m;
                shadowGraphics.DrawString(Text, Font, new SolidBrush(Color.FromArgb(192, Color.Black)),
                    10f, 3f, StringFormat.GenericTypographic);
                shadowGraphics.Dispose();

                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                e.Graphics.DrawImage(shadowBitmap, this.ClientRectangle,
                    0, 0, shadowBitmap.Width, shadowBitmap.Height, GraphicsUnit.Pixel);

                // The foreground text is drawn at the same origin as the unscaled shadow, on top
                // of it.
                Brush textBrush = new SolidBrush(this.ForeColor);
                e.Graphics.DrawString(Text, Font, textBrush, 10f, 3f, StringFormat.GenericTypographic);
                textBrush.Dispose();
                shadowBitmap.Dispose();
            }
        }

        /// <summary>
        /// The brush is rebuilt after the base resize handling so the gradient matches the new
        /// size. ResizeRedraw then repaints with it.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.UpdateBrush();
        }
    }
}
