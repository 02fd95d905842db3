/*
 * Printable WinForms controls and the print settings they use. The button and the text box print
 * in two passes: the control is rendered to a bitmap with its text blanked and scaled into the
 * target rectangle, and the text is then drawn on its own through ProportionalPrintLayout so it
 * stays sharp at print resolution. The picture box prints a background color from
 * PicturePrintSettings, which loads it from the profile or from layout XML. It keeps the size mode
 * the caller asked for apart from the one it gives the base control, switching a centered image
 * that doesn't fit to zoom on screen and when printing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using qualelia.View.Utility;
using qualelia.Client.View.Plr.Properties;
using qualelia.Client.View.Plr.Utilities;

namespace qualelia.Client.View.Plr.ViewObjects.Shared
{
    #region class PrintableButton

    /// <summary>
    /// printable version of a button
    /// </summary>
    internal class PrintableButton : Button, IPrintable, ITransparentControl

    {
        /// <summary>
        /// Set only by the first constructor; with the parameterless constructor it stays null and
        /// UpdateBackground just invalidates.
        /// </summary>
        private readonly CommandButton.CommandButtonViewObject buttonView;

        public PrintableButton(CommandButton.CommandButtonViewObject buttonView)
            : this()
        {
            this.buttonView = buttonView;
        }

        /// <summary>
        /// Buttons start visible and not in a text-change suppression state.
        /// </summary>
        public PrintableButton()
        {
            bShowButton = true;
            bIgnoreTextChange = false;
            UseVisualStyleBackColor = true;
            if (!Application.RenderWithVisualStyles)
            {
                // bad trick needed because backcolor might become custom color
                BackColor = SystemColors.Control;
            }
        }

        /// <summary>
        /// When set, OnPaint draws the background and then this handler instead of the standard
        /// button painting.
        /// </summary>
        public PaintEventHandler CustomPaint;

        #region IPrintable members

        /// <summary>
        /// True only during Print, while Text is emptied and then restored.
        /// </summary>
        bool bIgnoreTextChange;

        public bool IgnoreTextChange { get { return bIgnoreTextChange; } set { bIgnoreTextChange = value; } }

        bool bShowButton;

        /// <summary>
        /// Changing the flag updates Visible at once through UpdateVisibility.
        /// </summary>
        public bool ShowButton { get { return bShowButton; } set { bShowButton = value; UpdateVisibility(); } }

        public bool InDesignMode { get { return DesignMode; } }
        public Size PixelSize { get { return ClientSize; } }

        #endregion

        protected override bool ShowFocusCues => false;

        #region IPrintable Members

        /// <summary>
        /// A hidden button prints nothing. AutoSize is turned off first so blanking Text cannot
        /// shrink the control before the bitmap is taken, then the text-free frame is stretched
        /// over printRect. After the text is restored it is drawn separately, and AutoSize goes
        /// back to its saved value last.
        /// </summary>
        public void Print(Graphics printGfx, Rectangle printRect)
        {
            if (!bShowButton)
            {
                return;
            }
            IgnoreTextChange = true;
            var autoSize = AutoSize;

            AutoSize = false;

            string oldText = Text;
            Text = string.Empty;

            // draw the button (without text)
            var button = new Bitmap(Width, Height);
            DrawToBitmap(button, ClientRectangle);
            printGfx.DrawImage(button, printRect);

            Text = oldText; // restore text display parameters
            IgnoreTextChange = false;

            using (Brush brush = new SolidBrush(ForeColor))
            {
                ProportionalPrintLayout layout = new ProportionalPrintLayout(ClientRectangle, printRect);
                // Inset of 3 pixels on each side of the client area: a 100x30 button gives a text
                // area of (3, 3, 94, 24), which the layout maps onto printRect.
                Rectangle textRect = new Rectangle(3, 3, Width - 6, Height - 6);
                PrintHelper.PrintText(printGfx, Text, Font, brush, TextAlign, layout.GetRectangle(textRect), textRect);
            }
            AutoSize = autoSize;
        }

        #endregion

        protected override void OnPaint(PaintEventArgs pevent)
        {
            if (CustomPaint != null)
            {
                OnPaintBackground(pevent);
                CustomPaint(this, pevent);
            }
            else
            {
                base.OnPaint(pevent);
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            UpdateVisibility();
        }

        /// <summary>
        /// In the designer the button is always visible; at run time visibility follows ShowButton.
        /// </summary>
        public void UpdateVisibility()
        {
            if (DesignMode || bShowButton) Visible = true;
            else Visible = false;
        }

        public void UpdateBackground()
        {
            buttonView?.UpdateBackground();
            Invalidate();
        }
    }

    #endregion

    #region class PrintableTextbox

    /// <summary>
    /// printable version of a text box
    /// </summary>
    internal class PrintableTextbox : TextBox, IPrintable
    {
        private bool bIgnoreTextChange;

        public PrintableTextbox()
        {
            bIgnoreTextChange = false;
        }

        public bool IgnoreTextChange { get { return bIgnoreTextChange; } set { bIgnoreTextChange = value; } }

        public Size PixelSize { get { return ClientSize; } }

        #region IPrintable Members

        /// <summary>
        /// Same two-pass printing as the button: the empty frame is rendered to a bitmap scaled
        /// into printRect, then the restored text is drawn over it. Unlike the button, it neither
        /// checks a visibility flag nor touches AutoSize.
        /// </summary>
        public void Print(Graphics printGfx, Rectangle printRect)
        {
            IgnoreTextChange = true;
            string oldText = Text;
            Text = string.Empty;

            // draw the TextBox (without text)
            var frame = new Bitmap(Width, Height);
            DrawToBitmap(frame, new Rectangle(0, 0, Width, Height));
            printGfx.DrawImage(frame, printRect);

            Text = oldText; // restore text display parameters
            IgnoreTextChange = false;

            using (Brush brush = new SolidBrush(ForeColor))
            {
                ProportionalPrintLayout layout = new ProportionalPrintLayout(ClientRectangle, printRect);
                ContentAlignment textAlign;
                // A text box has only horizontal alignment, so its text is drawn centered
                // vertically; Left and any other value map to MiddleLeft.
                switch (TextAlign)
                {
                    case HorizontalAlignment.Right:
                        textAlign = ContentAlignment.MiddleRight;
                        break;
                    case HorizontalAlignment.Center:
                        textAlign = ContentAlignment.MiddleCenter;
                        break;
                    default:
                        textAlign = ContentAlignment.MiddleLeft;
                        break;
                }

                // Inset of 1 pixel on each side of the control's full size, for example (1, 1, 78,
                // 18) for an 80x20 box.
                Rectangle textRect = new Rectangle(1, 1, Width - 2, Height - 2);
                PrintHelper.PrintText(printGfx, Text, Font, brush, textAlign, layout.GetRectangle(textRect), textRect);
            }
        }

        #endregion
    }


    #endregion

    #region class PicturePrintSettings

    /// <summary>
    /// Print colors for a picture box, holding just one entry, the background, under the
    /// "backPrint" key.
    /// </summary>
    internal class PicturePrintSettings : PrintColorSettings
    {
        #region constructors

        /// <summary>
        /// Calls this class's own LoadFromRegistry, which hides the base method, so the color list
        /// is always rebuilt here with exactly one entry after the base constructor has run.
        /// </summary>
        public PicturePrintSettings(string section)
            : base()
        {
            this.section = section;
            LoadFromRegistry();
        }

        #endregion

        #region interface

        public Color BackColor => printColors[0].Color;

        #endregion

        #region private members

        string section;

        #endregion

        #region Settings overrides

        /// <summary>
        /// Reads "backPrint" from the given profile section, falling back to white, and marks the
        /// values as defaults; LoadFromXml clears that mark.
        /// </summary>
        public new void LoadFromRegistry()
        {
            defaults = true;
            printColors = new System.Collections.Generic.List<PrintColor>(1);
            printColors.Add(new PrintColor(Properties.Resources.Background, ColorPurpose.Background,
                PlrViewPlugin.Profiler.ReadProfileColor(section, "backPrint", Color.White)));
        }

        public override void SaveToRegistry()
        {
            PlrViewPlugin.Profiler.WriteProfileColor(section, "backPrint", BackColor);
        }

        /// <summary>
        /// If the XML has no "backPrint" element, the color currently held is kept as the fallback.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            defaults = false;
            printColors[0].Color = XmlHelper.LoadElementColor(xmlIn, "backPrint", BackColor);
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "backPrint", BackColor);
        }

        #endregion
    }

    #endregion

    #region class PrintPictureBox

    /// <summary>
    /// printable version of a picture box
    /// </summary>
    internal class PrintPictureBox : NonDockingPictureBox, IPrintable
    {
        public PrintPictureBox(string section)
        {
            AllowDrop = true;
            printSettings = new PicturePrintSettings(section);
        }

        public PicturePrintSettings PrintSettings => printSettings;

        PicturePrintSettings printSettings;

        PictureBoxSizeMode sizeMode;

        /// <summary>
        /// The getter returns the mode the caller asked for, while the base control may be running
        /// Zoom instead. Example: a 100x80 box showing a 120x60 image with CenterImage gives base
        /// Zoom because 100 &lt; 120; once the box grows to 130x80, UpdateBaseSizeMode switches the
        /// base back to CenterImage.
        /// </summary>
        public new PictureBoxSizeMode SizeMode
        {
            get => sizeMode;
            set
            {
                // if user sets to center, first check if we need to go to zoom because image is larger
                if (value == PictureBoxSizeMode.CenterImage && Image != null)
                {
                    if (Width < Image.Width || Height < Image.Height)
                    {
                        base.SizeMode = PictureBoxSizeMode.Zoom;
                    }
                    else
                    {
                        base.SizeMode = value;
                    }
                }
                else
                {
                    base.SizeMode = value;
                }
                sizeMode = value;
            }
        }

        /// <summary>
        /// Only a CenterImage request with an image present is rechecked; any other mode is left as
        /// the setter applied it.
        /// </summary>
        public void UpdateBaseSizeMode()
        {
            if (Image == null)
            {
                return;
            }

            if (sizeMode != PictureBoxSizeMode.CenterImage)
            {
                return;
            }

            if (Width < Image.Width || Height < Image.Height)
            {
                base.SizeMode = PictureBoxSizeMode.Zoom;
            }
            else
            {
                base.SizeMode = PictureBoxSizeMode.CenterImage;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateBaseSizeMode();
        }

        /// <summary>
        /// Clicking takes keyboard focus.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
        }

        #region IPrintable Members

        /// <summary>
        /// Unlike the button and text box, this reports the full control size, border included, not
        /// the client size.
        /// </summary>
        public Size PixelSize => Size;

        /// <summary>
        /// The background is always filled, even without an image. CenterImage prints unscaled only
        /// when the image is strictly smaller than printRect in both dimensions, otherwise it falls
        /// through to zoom. Modes other than CenterImage, Zoom and StretchImage print only the
        /// background.
        /// </summary>
        public void Print(Graphics printGfx, Rectangle printRect)
        {
            using (Brush brush = new SolidBrush(printSettings.BackColor))
            {
                printGfx.FillRectangle(brush, printRect);
            }

            if (Image == null)
            {
                return;
            }

            if (sizeMode == PictureBoxSizeMode.CenterImage &&
                Image.Width < printRect.Width &&
                Image.Height < printRect.Height)
            {
                printGfx.DrawImageUnscaled(Image,
                    printRect.X + (printRect.Width - Image.Width) / 2,
                    printRect.Y + (printRect.Height - Image.Height) / 2);
            }
            else if (sizeMode == PictureBoxSizeMode.Zoom ||
                sizeMode == PictureBoxSizeMode.CenterImage)///if centered image too big to show, Zoom instead
            {
                RectangleF destRect;
                // Zoom keeps the aspect ratio by using the smaller scale factor. Example:
                // printRect 200x100 and image 400x100 give factorW 0.5 and factorH 1.0, so the
                // width fills 200, the height becomes 50 and the image is offset 25 down to center
                // it.
                float factorW = (float)printRect.Width / Image.Width;
                float factorH = (float)printRect.Height / Image.Height;

                if (factorW <= factorH)
                {
                    float targetHeight = Image.Height * factorW;
                    //picture is smaller or larger than printrect.
                    //if smaller, larger -> can not use factor
                    //if larger, smaller -> could use factor, but rounding may make one pixel to tall
                    destRect = new RectangleF(printRect.X,
                        printRect.Y + (printRect.Height - targetHeight) / 2,
                        printRect.Width,
                        targetHeight);
                }
                else
                {
                    float targetWidth = Image.Width * factorH;
                    //picture is smaller or larger than printrect.
                    //if smaller, wider -> can not use factor
                    //if wider, smaller -> could use factor, but rounding may make one pixel to wide
                    destRect = new RectangleF(printRect.X + (printRect.Width - targetWidth) / 2,
                        printRect.Y,
                        targetWidth,
                        printRect.Height);
                }

                printGfx.DrawImage(Image, destRect);
            }
            else if (sizeMode == PictureBoxSizeMode.StretchImage)
            {
                printGfx.DrawImage(Image, printRect);
            }
        }

        #endregion
    }

    #endregion
}
