/*
 * Shows the low 50 bits of three masks (valid, ok, error) as rows of 0/1 characters, above a
 * slider that picks one bit position called the signal index. Each row is a nested display control
 * that paints its bits and highlights the selected position. The outer control forwards mask
 * values to the rows and pushes the slider value into all three. Row size and font come from
 * static fields shared by every row. The outer constructor scales them from the font's auto-scale
 * dimensions before it creates any row, so rows built afterwards use the scaled values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

/// <summary>
/// Summary description for BitmaskControl.
/// </summary>
internal class BitmaskControl : UserControl
{
    private System.Windows.Forms.TrackBar trackBar1;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label lbError;
    private System.Windows.Forms.Label lbOk;
    private System.Windows.Forms.Label lbValid;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private BitmaskDisplayControl validMaskDisplay;
    private BitmaskDisplayControl okMaskDisplay;
    private BitmaskDisplayControl errorMaskDisplay;

    public BitmaskControl()
    {
        this.InitializeComponent();

        // The designer laid the control out for a 6x13 font cell (see AutoScaleDimensions); ff1
        // and ff2 are how far the running font scales that horizontally and vertically, e.g. a
        // 12x26 cell gives 2 and 2.
        SizeF baseSize = new SizeF(6, 13); // size Dialog has when it is created
        float  ff1     = CurrentAutoScaleDimensions.Width / baseSize.Width;
        float  ff2     = CurrentAutoScaleDimensions.Height / baseSize.Height;

        // The statics are shared, so the 408 check lets only an instance that still sees the
        // unscaled width apply the scaling, and later instances reuse the already scaled size;
        // with ff1 = ff2 = 2 the rows become 816 x 40.
        if (CurrentAutoScaleDimensions != baseSize && BitmaskDisplayControl.DisplayWidth == 408)
        {
            BitmaskDisplayControl.DisplayWidth     = (int)Math.Ceiling(BitmaskDisplayControl.DisplayWidth * ff1);
            BitmaskDisplayControl.DisplayHeight = (int)Math.Ceiling(BitmaskDisplayControl.DisplayHeight * ff2);
            using (Graphics gr = CreateGraphics())
            {
                // Converts points to pixels at 96 DPI, scales by ff1, then converts back to points
                // at the actual DPI; at 96 DPI with ff1 = 2, 9.75 pt becomes 19.5 pt.
                BitmaskDisplayControl.DisplayFontSize = BitmaskDisplayControl.DisplayFontSize * 96f / 72 * ff1 * 72 / gr.DpiX;
            }
        }

        // The rows are added after InitializeComponent, so designer auto-scaling never reaches
        // them and their positions are scaled by hand with ff1 and ff2.
        validMaskDisplay = new BitmaskDisplayControl();
        validMaskDisplay.Location = new Point((int)(4 * ff1), (int)(24 * ff2));
        okMaskDisplay = new BitmaskDisplayControl();
        okMaskDisplay.Location = new Point((int)(4 * ff1), (int)(71 * ff2));
        errorMaskDisplay = new BitmaskDisplayControl();
        errorMaskDisplay.Location = new Point((int)(4 * ff1), (int)(118 * ff2));

        panel1.Controls.AddRange(new Control[] { validMaskDisplay, okMaskDisplay, errorMaskDisplay });

        // Replaces the designer's placeholder label texts with strings looked up by key.
        lbValid.Text = StringResources.GetString("ValidMask");
        lbOk.Text = StringResources.GetString("OkMask");
        lbError.Text = StringResources.GetString("ErrorMask");
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }


    private void InitializeComponent()
    {
        this.trackBar1 = new System.Windows.Forms.TrackBar();
        this.panel1 = new System.Windows.Forms.Panel();
        this.lbError = new System.Windows.Forms.Label();
        this.lbOk = new System.Windows.Forms.Label();
        this.lbValid = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
        this.panel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // trackBar1
        // 
        this.trackBar1.LargeChange = 8;
        this.trackBar1.Location = new System.Drawing.Point(-3, 140);
        this.trackBar1.Maximum = 49;
        this.trackBar1.Name = "trackBar1";
        this.trackBar1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.trackBar1.Size = new System.Drawing.Size(422, 45);
        this.trackBar1.TabIndex = 6;
        this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
        this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.lbError);
        this.panel1.Controls.Add(this.lbOk);
        this.panel1.Controls.Add(this.lbValid);
        this.panel1.Location = new System.Drawing.Point(0, 0);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(418, 141);
        this.panel1.TabIndex = 7;
        // 
        // lbError
        // 
        this.lbError.AutoSize = true;
        this.lbError.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lbError.Location = new System.Drawing.Point(6, 99);
        this.lbError.Name = "lbError";
        this.lbError.Size = new System.Drawing.Size(67, 13);
        this.lbError.TabIndex = 7;
        this.lbError.Text = "Error mask";
        // 
        // lbOk
        // 
        this.lbOk.AutoSize = true;
        this.lbOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lbOk.Location = new System.Drawing.Point(6, 52);
        this.lbOk.Name = "lbOk";
        this.lbOk.Size = new System.Drawing.Size(56, 13);
        this.lbOk.TabIndex = 6;
        this.lbOk.Text = "Ok mask";
        // 
        // lbValid
        // 
        this.lbValid.AutoSize = true;
        this.lbValid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lbValid.Location = new System.Drawing.Point(6, 5);
        this.lbValid.Name = "lbValid";
        this.lbValid.Size = new System.Drawing.Size(68, 13);
        this.lbValid.TabIndex = 5;
        this.lbValid.Text = "Valid mask";
        // 
        // BitmaskControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.trackBar1);
        this.Name = "BitmaskControl";
        this.Size = new System.Drawing.Size(418, 178);
        ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Gets or sets the value of the mask.
    /// </summary>
    public ulong ValidMask
    {
        // Each mask is held only by its row control, and assigning an unchanged value does not
        // repaint the row.
        get { return validMaskDisplay.Mask; }
        set { validMaskDisplay.Mask = value; }
    }

    /// <summary>
    /// Gets or sets the value of the ok mask.
    /// </summary>
    public ulong OkMask
    {
        get { return okMaskDisplay.Mask; }
        set { okMaskDisplay.Mask = value; }
    }

    /// <summary>
    /// Gets or sets the value of the error mask.
    /// </summary>
    public ulong ErrorMask
    {
        get { return errorMaskDisplay.Mask; }
        set { errorMaskDisplay.Mask = value; }
    }

    /// <summary>
    /// gets or sets the index of the signal to which this mask is attached.
    /// </summary>
    public int SignalIndex
    {
        get
        {
            return trackBar1.Value;
        }
        set
        {
            // TrackBar throws ArgumentOutOfRangeException for values outside 0..49. Setting the
            // value here does not raise Scroll, so the three displays are updated directly.
            trackBar1.Value = value;
            validMaskDisplay.SignalIndex = value;
            okMaskDisplay.SignalIndex = value;
            errorMaskDisplay.SignalIndex = value;
        }
    }


    /// <summary>
    /// Fires every time when the slider was changed by the user.
    /// </summary>
    public event SignalIndexChangedEventHandler SignalIndexChanged;

    /// <summary>
    /// Callback method for the slider.
    /// </summary>
    private void trackBar1_Scroll(object sender, EventArgs e)
    {
        // The handler runs only on user scrolling, so this is the one place where the index is
        // passed on to listeners; the SignalIndex setter passes it on to the displays.
        int index = trackBar1.Value;
        SignalIndex = index;
        // Listeners receive the new index only after all three rows have been updated by the
        // setter.
        if (SignalIndexChanged != null)
        {
            SignalIndexChanged(this, index);
        }
    }

    /// <summary>
    /// Not selectable and resizeable control that displays a bit mask.
    /// </summary>
    internal class BitmaskDisplayControl : Control
    {
        /// <summary>
        /// Win32 window style bit for a thin border, OR'ed into the creation parameters below.
        /// </summary>
        private const int WS_BORDER = 0x00800000;

        private ulong mask;
        private int signalIndex;
        /// <summary>
        /// Static and shared by every row, so when the outer constructor rescales them once for a
        /// larger font, all rows created afterwards change size too.
        /// </summary>
        public static int DisplayWidth = 408;
        public static int DisplayHeight = 20;
        public static float DisplayFontSize = 9.75f;


        /// <summary>
        /// Initializes a new instance of the BitmaskDisplayControl class.
        /// </summary>
        public BitmaskDisplayControl()
        {
            // User painting with double buffering lets OnPaint draw the whole row in one pass
            // without flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            ClientSize = new Size(DisplayWidth, DisplayHeight);
            Font = new Font("Courier New", DisplayFontSize, FontStyle.Regular, GraphicsUnit.Point, 0);
        }


        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.Style |= WS_BORDER;
                return cp;
            }
        }

        /// <summary>
        /// Ignores the requested size and always keeps the shared display size, so a row cannot be
        /// resized.
        /// </summary>
        protected override void SetClientSizeCore(int x, int y)
        {
            base.SetClientSizeCore(DisplayWidth, DisplayHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Bit i goes to character 49 - i, so the string reads most significant bit first: mask
            // 5 ends in ...0101, with bit 0 as the last character.
            char[] bits = new char[50];

            for (int i = 0; i < 50; ++i)
            {
                if ((mask & (1UL << i)) == 0)
                    bits[49 - i] = '0';
                else
                    bits[49 - i] = '1';
            }

            string text = new string(bits);

            // Characters 2-9, 18-25 and 34-41 hold bits 47-40, 31-24 and 15-8, and shading these
            // alternate byte groups makes positions easier to count. The fourth range is the
            // single character of the selected signal, e.g. index 0 gives character 49, the last
            // one.
            CharacterRange[] ranges =
                {
                    new CharacterRange(2, 8),
                    new CharacterRange(18, 8),
                    new CharacterRange(34, 8),
                    new CharacterRange(49 - signalIndex, 1)
                };

            RectangleF layout = new RectangleF(0, 0, DisplayWidth, DisplayHeight);
            StringFormat format = new StringFormat();
            format.SetMeasurableCharacterRanges(ranges);


            Region[] regions = new Region[ranges.Length];

            regions = e.Graphics.MeasureCharacterRanges(text, Font, layout, format);

            // Order matters: background first, then the byte bands, then the marker, and finally
            // the text drawn on top.
            e.Graphics.FillRectangle(Brushes.PaleGreen, 0, 0, DisplayWidth, DisplayHeight);

            for (int j = 0; j < 3; ++j)
            {
                RectangleF bounds = regions[j].GetBounds(e.Graphics);
                // Adding 0.9 before truncating rounds a width up unless its fraction is tiny: 7.2
                // becomes 8, while 7.05 stays 7.
                e.Graphics.FillRectangle(Brushes.Gainsboro, (int)bounds.X, 0, (int)(bounds.Width + 0.9f), DisplayHeight);
            }

            RectangleF markerBounds = regions[3].GetBounds(e.Graphics);
            e.Graphics.FillRectangle(Brushes.Yellow, (int)markerBounds.X, 0, (int)(markerBounds.Width + 0.9f), DisplayHeight);
            e.Graphics.DrawString(text, Font, Brushes.Black, layout, format);
        }

        /// <summary>
        /// Gets or sets teh value of the mask.
        /// </summary>
        public ulong Mask
        {
            get { return mask; }
            set
            {
                // Skipping unchanged values avoids repaints when the outer control pushes the same
                // mask or index again.
                if (mask == value)
                    return;
                mask = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the index of the signal to which this mask is attached.
        /// </summary>
        public int SignalIndex
        {
            get { return signalIndex; }
            set
            {
                if (signalIndex == value)
                    return;
                signalIndex = value;
                Invalidate();
            }
        }
    }
}
