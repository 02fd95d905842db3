/*
 * Draws one shape as a user control. ApplySettings builds a ShapeDescription from ShapeSettings,
 * CreatePainter picks a painter by its ShapeType, and each paint clips the control to the
 * painter's region before filling background and shape. Print draws through the same painter into
 * a given rectangle. AdvanceTime follows the blink phase, either repainting or, in transparent
 * mode, hiding and showing the control, and SetVisibleCore arbitrates between those changes and
 * visibility set by other code. ApplySettings must run first, because painting, parent changes and
 * visibility handling all read shapeDescription.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Designer;
using qualelia.Client.View.Plr.ViewObjects.Shape.Design;
using qualelia.Client.View.Plr.ViewObjects.Shape.Painter;
using qualelia.Client.View.Plr.ViewObjects.Shape.ShapeDescription;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
    public partial class ShapeControl : UserControl, IHasCustomDesigner, IPrintable
    {
        private readonly Shape shape;
        private ShapeSettings shapeSettings = new ShapeSettings();
        private ShapeDescription.ShapeDescription shapeDescription;


        #region Constructors and Properties

        public ShapeControl(Shape shape)
        {
            this.shape = shape;

            InitializeComponent();

            // Double-buffered user painting avoids flicker, and ResizeRedraw repaints after
            // resizing so the region and shape follow the new size.
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.ResizeRedraw |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);
        }

        #region settings
        public ShapeType ShapeType
        {
            get { return shapeSettings.ShapeType; }
            // Changes only the type on the current settings and hands the whole settings object to
            // the owning Shape; the description here is rebuilt only by ApplySettings.
            set { 
                this.shapeSettings.ShapeType = value;
                this.shape.ApplySettings(this.shapeSettings);
            }
        }

        public void ApplySettings(ShapeSettings shapeSettings)
        {
            this.shapeSettings = shapeSettings;
            this.shapeDescription = new ShapeDescription.ShapeDescription(shapeSettings);
            ApplyShapeDescription(this.shapeDescription);
            
        }

        private void ApplyShapeDescription(ShapeDescription.ShapeDescription shapeDescription)
        {
            this.shapeDescription = shapeDescription;
            Invalidate();
            UpdateRegion();
        }

        #endregion

        #endregion

        #region Drawing

        private Painter.Painter CreatePainter()
        {
            switch (shapeDescription.ShapeType)
            {
                case ShapeType.Rectangle:
                    return new RectanglePainter();
                case ShapeType.Line:
                    return new LinePainter();
                case ShapeType.Ellipse:
                    return new EllipsePainter();
                case ShapeType.Polygon:
                    return new PolygonPainter();
                default:
                    return new RectanglePainter();
            }
        }

        public void UpdateRegion()
        {
            Painter.Painter painter = CreatePainter();

            Rectangle rectangle = new Rectangle(0, 0, Width, Height);

            Region region = painter.GetRegion(shapeDescription, rectangle);
            if (region != null)
            {
                try
                {
                    this.Region = region;
                }
                catch (Exception)
                {
                    // mono bug
                }
            }
            else
            {
                this.Region = new Region(new RectangleF(0, 0, Width, Height));
            }
        }

        private void ShapeControl_Paint(object sender, PaintEventArgs e)
        {
            // The region is recomputed on every paint, so it follows size changes as well as
            // setting changes.
            UpdateRegion();

            using (var backBrush = new SolidBrush(shapeDescription.BackColor))
            {
                Rectangle clientRectangle = new Rectangle(0, 0, Width, Height);
                e.Graphics.FillRectangle(backBrush, clientRectangle);
                CreatePainter().Paint(e.Graphics, shapeDescription, clientRectangle);
            }
        }

        #endregion

        #region Designer

        public IDesigner CreateDesigner()
        {
            return new ShapeDesigner();
        }

        #endregion

        #region Printing

        public Size PixelSize
        {
            get { return ClientSize; }
        }

        /// <summary>
        /// Uses the caller's rectangle instead of the control size and a white background instead
        /// of BackColor; the fill still follows the current blink phase.
        /// </summary>
        public void Print(Graphics printGraphics, Rectangle rectangle)
        {
            using (var backBrush = new SolidBrush(Color.White))
            {
                printGraphics.FillRectangle(backBrush, rectangle);
                CreatePainter().Paint(printGraphics, shapeDescription, rectangle);
            }
        }

        #endregion

        private void ShapeControl_Load(object sender, EventArgs e)
        {
        }
       
        private void ShapeControl_ParentChanged(object sender, EventArgs e)
        {
            // BlinkOn becomes false when the new parent is a UserControl and true otherwise; in
            // BlinkColor mode this picks the fill until AdvanceTime next flips the phase.
            shapeDescription.BlinkOn = !(Parent is UserControl);
        }

        /// <summary>
        /// True only while the private Visible setter runs, so SetVisibleCore can tell blink-driven
        /// calls from visibility set by other code.
        /// </summary>
        bool visibleSetFromInternal = false;
        /// <summary>
        /// Records whether the last call that reached the end of SetVisibleCore came from the blink
        /// logic.
        /// </summary>
        bool lastVisibleSetFromInternal = false;

        private new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                visibleSetFromInternal = true;
                base.Visible = value;
                visibleSetFromInternal = false;
            }
        }

        public void AdvanceTime()
        {
            if (!shapeDescription.BlinkEnabled)
                return;

            bool oldBlinkon = shapeDescription.BlinkOn;
            shapeDescription.BlinkOn = shapeDescription.IsInBlinkOnPeriod();
            // Nothing happens unless the phase actually flipped, so repeated ticks within one
            // half-period cause no repaint.
            if (oldBlinkon == shapeDescription.BlinkOn)
                return;

            if (shapeDescription.BlinkMode == BlinkMode.BlinkTransparent)
            {
                // Transparent blinking hides the whole control in the off phase; other modes
                // repaint so the FillColor getter can swap in the blink color.
                Visible = shapeDescription.BlinkOn;
            }
            else
            {
                this.Invalidate();
            }
        }

        protected override void SetVisibleCore(bool shouldBeVisible)
        {
            if (this.DesignMode)
            {
                base.SetVisibleCore(true);
                return;
            }

            if (shapeDescription.BlinkMode != BlinkMode.BlinkTransparent)
            {
                base.SetVisibleCore(shouldBeVisible);
                return;
            }
          
            if (visibleSetFromInternal)
            {
                // A blink-driven show takes effect only if the control is already visible or the
                // previous change was also blink-driven. After a hide from other code it is
                // ignored, and the early return leaves lastVisibleSetFromInternal false, so the
                // control stays hidden until other code shows it again.
                if (shouldBeVisible)
                {
                    if (Visible)
                    {
                        base.SetVisibleCore(true);
                    }
                    else if (lastVisibleSetFromInternal)
                    {
                        base.SetVisibleCore(true);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    base.SetVisibleCore(false);
                }
            }
            else
            {
                if (shouldBeVisible)
                {
                    // A show from other code follows the current blink phase, so the control may
                    // stay hidden until AdvanceTime flips it on.
                    shapeDescription.BlinkOn = shapeDescription.IsInBlinkOnPeriod();
                    base.SetVisibleCore(shapeDescription.BlinkOn);
                }
                else
                {
                    base.SetVisibleCore(false);
                }
            }

            lastVisibleSetFromInternal = visibleSetFromInternal;
        }

        public delegate void ShapeTypeChangedEvent(ShapeType shapeType);
    }
}
