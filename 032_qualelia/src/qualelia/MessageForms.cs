/*
 * Provides three Windows Forms pieces: a borderless tooltip form that shows EtherNet/IP connection
 * diagnostics, a control that animates a scrolling two-color gradient, and a small dialog that
 * reads an address in hex or decimal. The tooltip is driven by ShowToolTip. It fills two rows of
 * labels from the diagnostic object, subscribes to the parent control's MouseMove and MouseLeave
 * so it can follow the cursor, and hides and detaches itself when the mouse leaves. The gradient
 * bar keeps one prebuilt bitmap that is rebuilt on size, color or direction changes, and a
 * timer-driven offset that is wrapped around during painting. Callers of the goto dialog read Addr
 * after it closes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace qualelia
{
    /// <summary>
    /// Tool tip form for Ethernet IP Tab of IO-Manager.
    /// </summary>
    class EthernetIPTooltip : Form
    {
        protected Panel pnlBottom;
        protected Label lbOT;
        protected Label lbTO;
        protected Timer timer;
        private System.ComponentModel.IContainer components;
        protected Label label3;
        protected Label label6;
        protected Label label7;
        protected Label lbOT_Id;
        protected Label lbOT_Data;
        protected Label lbOT_Source;
        protected Label lbOT_Dest;
        protected Label lbTO_Id;
        protected Label lbTO_Data;
        protected Label lbTO_Source;
        protected Label lbTO_Dest;
        protected Label label15;
        protected Label label16;
        protected Label label19;
        protected Label label20;
        protected Label label22;
        protected Label label23;
        private Panel pnlMain;
        private Panel pnlTop;
        protected Label lbTag;
        /// <summary>
        /// Control whose mouse events are currently subscribed; null while the tooltip is detached,
        /// and both AddEvents and RemoveEvents dereference it.
        /// </summary>
        protected Control parent;

        /// <summary>
        /// Format templates with {0} and {1} placeholders, kept so the labels can be reformatted
        /// after their text has been overwritten.
        /// </summary>
        protected string lbOTstr;
        protected string lbTOstr;

        [System.Runtime.InteropServices.DllImport("user32")]
        private static extern int ShowWindow(IntPtr hwnd, int nCmdShow);

        /// <summary>
        /// Tracks whether the top tag bar is shown and its height is counted in the form's Height;
        /// starts true to match the designer layout, where pnlTop is visible.
        /// </summary>
        protected bool barVisible = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="EthernetIPTooltip"/> class.
        /// </summary>
        public EthernetIPTooltip()
        {
            InitializeComponent();
            // Captured right after InitializeComponent because the show methods overwrite lbTO and
            // lbOT, and formatting already formatted text would find no placeholders.
            lbTOstr = lbTO.Text;
            lbOTstr = lbOT.Text;
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.lbOT_Dest = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lbOT_Source = new System.Windows.Forms.Label();
            this.lbOT_Data = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lbOT_Id = new System.Windows.Forms.Label();
            this.lbTO = new System.Windows.Forms.Label();
            this.lbOT = new System.Windows.Forms.Label();
            this.lbTO_Id = new System.Windows.Forms.Label();
            this.lbTO_Dest = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.lbTO_Data = new System.Windows.Forms.Label();
            this.lbTO_Source = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lbTag = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlBottom.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.lbOT_Dest);
            this.pnlBottom.Controls.Add(this.label7);
            this.pnlBottom.Controls.Add(this.lbOT_Source);
            this.pnlBottom.Controls.Add(this.lbOT_Data);
            this.pnlBottom.Controls.Add(this.label6);
            this.pnlBottom.Controls.Add(this.lbOT_Id);
            this.pnlBottom.Controls.Add(this.lbTO);
            this.pnlBottom.Controls.Add(this.lbOT);
            this.pnlBottom.Controls.Add(this.lbTO_Id);
            this.pnlBottom.Controls.Add(this.lbTO_Dest);
            this.pnlBottom.Controls.Add(this.label15);
            this.pnlBottom.Controls.Add(this.label16);
            this.pnlBottom.Controls.Add(this.lbTO_Data);
            this.pnlBottom.Controls.Add(this.lbTO_Source);
            this.pnlBottom.Controls.Add(this.label19);
            this.pnlBottom.Controls.Add(this.label20);
            this.pnlBottom.Controls.Add(this.label22);
            this.pnlBottom.Controls.Add(this.label23);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBottom.Location = new System.Drawing.Point(0, 20);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(246, 206);
            this.pnlBottom.TabIndex = 0;
            // 
            // lbOT_Dest
            // 
            this.lbOT_Dest.AutoSize = true;
            this.lbOT_Dest.BackColor = System.Drawing.SystemColors.Info;
            this.lbOT_Dest.Location = new System.Drawing.Point(149, 82);
            this.lbOT_Dest.Name = "lbOT_Dest";
            this.lbOT_Dest.Size = new System.Drawing.Size(76, 13);
            this.lbOT_Dest.TabIndex = 15;
            this.lbOT_Dest.Text = "192.168.123.1";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.SystemColors.Info;
            this.label7.Location = new System.Drawing.Point(18, 82);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(116, 13);
            this.label7.TabIndex = 14;
            this.label7.Text = "Destination IP address:";
            // 
            // lbOT_Source
            // 
            this.lbOT_Source.AutoSize = true;
            this.lbOT_Source.BackColor = System.Drawing.SystemColors.Info;
            this.lbOT_Source.Location = new System.Drawing.Point(149, 62);
            this.lbOT_Source.Name = "lbOT_Source";
            this.lbOT_Source.Size = new System.Drawing.Size(76, 13);
            this.lbOT_Source.TabIndex = 7;
            this.lbOT_Source.Text = "192.168.123.1";
            // 
            // lbOT_Data
            // 
            this.lbOT_Data.AutoSize = true;
            this.lbOT_Data.BackColor = System.Drawing.SystemColors.Info;
            this.lbOT_Data.Location = new System.Drawing.Point(149, 42);
            this.lbOT_Data.Name = "lbOT_Data";
            this.lbOT_Data.Size = new System.Drawing.Size(25, 13);
            this.lbOT_Data.TabIndex = 6;
            this.lbOT_Data.Text = "200";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.SystemColors.Info;
            this.label6.Location = new System.Drawing.Point(18, 62);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(97, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "Source IP address:";
            // 
            // lbOT_Id
            // 
            this.lbOT_Id.AutoSize = true;
            this.lbOT_Id.BackColor = System.Drawing.SystemColors.Info;
            this.lbOT_Id.Location = new System.Drawing.Point(149, 22);
            this.lbOT_Id.Name = "lbOT_Id";
            this.lbOT_Id.Size = new System.Drawing.Size(19, 13);
            this.lbOT_Id.TabIndex = 3;
            this.lbOT_Id.Text = "10";
            // 
            // lbTO
            // 
            this.lbTO.AutoSize = true;
            this.lbTO.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbTO.Location = new System.Drawing.Point(2, 104);
            this.lbTO.Name = "lbTO";
            this.lbTO.Size = new System.Drawing.Size(152, 13);
            this.lbTO.TabIndex = 1;
            this.lbTO.Text = "Target{1} -> Originator{0}";
            // 
            // lbOT
            // 
            this.lbOT.AutoSize = true;
            this.lbOT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbOT.Location = new System.Drawing.Point(2, 2);
            this.lbOT.Name = "lbOT";
            this.lbOT.Size = new System.Drawing.Size(152, 13);
            this.lbOT.TabIndex = 0;
            this.lbOT.Text = "Originator{0} -> Target{1}";
            // 
            // lbTO_Id
            // 
            this.lbTO_Id.AutoSize = true;
            this.lbTO_Id.Location = new System.Drawing.Point(149, 124);
            this.lbTO_Id.Name = "lbTO_Id";
            this.lbTO_Id.Size = new System.Drawing.Size(19, 13);
            this.lbTO_Id.TabIndex = 9;
            this.lbTO_Id.Text = "20";
            // 
            // lbTO_Dest
            // 
            this.lbTO_Dest.AutoSize = true;
            this.lbTO_Dest.Location = new System.Drawing.Point(149, 184);
            this.lbTO_Dest.Name = "lbTO_Dest";
            this.lbTO_Dest.Size = new System.Drawing.Size(76, 13);
            this.lbTO_Dest.TabIndex = 17;
            this.lbTO_Dest.Text = "192.168.123.1";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(18, 184);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(116, 13);
            this.label15.TabIndex = 16;
            this.label15.Text = "Destination IP address:";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(18, 164);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(97, 13);
            this.label16.TabIndex = 11;
            this.label16.Text = "Source IP address:";
            // 
            // lbTO_Data
            // 
            this.lbTO_Data.AutoSize = true;
            this.lbTO_Data.Location = new System.Drawing.Point(149, 144);
            this.lbTO_Data.Name = "lbTO_Data";
            this.lbTO_Data.Size = new System.Drawing.Size(13, 13);
            this.lbTO_Data.TabIndex = 12;
            this.lbTO_Data.Text = "1";
            // 
            // lbTO_Source
            // 
            this.lbTO_Source.AutoSize = true;
            this.lbTO_Source.Location = new System.Drawing.Point(149, 164);
            this.lbTO_Source.Name = "lbTO_Source";
            this.lbTO_Source.Size = new System.Drawing.Size(88, 13);
            this.lbTO_Source.TabIndex = 13;
            this.lbTO_Source.Text = "224.213.000.001";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(18, 22);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(78, 13);
            this.label19.TabIndex = 2;
            this.label19.Text = "Connection ID:";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(18, 144);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(65, 13);
            this.label20.TabIndex = 10;
            this.label20.Text = "Data length:";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(18, 42);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(65, 13);
            this.label22.TabIndex = 4;
            this.label22.Text = "Data length:";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(18, 124);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(78, 13);
            this.label23.TabIndex = 8;
            this.label23.Text = "Connection ID:";
            // 
            // pnlMain
            // 
            this.pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlMain.Controls.Add(this.pnlBottom);
            this.pnlMain.Controls.Add(this.pnlTop);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(248, 228);
            this.pnlMain.TabIndex = 1;
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lbTag);
            this.pnlTop.Controls.Add(this.label3);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(246, 20);
            this.pnlTop.TabIndex = 1;
            // 
            // lbTag
            // 
            this.lbTag.AutoSize = true;
            this.lbTag.BackColor = System.Drawing.SystemColors.Info;
            this.lbTag.Location = new System.Drawing.Point(149, 4);
            this.lbTag.Name = "lbTag";
            this.lbTag.Size = new System.Drawing.Size(10, 13);
            this.lbTag.TabIndex = 4;
            this.lbTag.Text = "-";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(2, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(87, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Produced tag:";
            // 
            // EthernetIPTooltip
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.ClientSize = new System.Drawing.Size(248, 228);
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(248, 0);
            this.Name = "EthernetIPTooltip";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Zeigt das Tooltip an
        /// </summary>
        public void ShowToolTip(Control parent, Driver.CEthernetIP_ConnectionDiag diag)
        {
            // A null diagnostic hides the tooltip and detaches it from any parent it was
            // following.
            if (diag == null)
            {
                if (this.parent != null)
                {
                    // Unsubscribes before clearing the field, since RemoveEvents reads parent.
                    RemoveEvents();
                    this.parent = null;
                }
                Hide();
                return;
            }

            // Produced and consumed connections fill the same two label rows with swapped IDs,
            // lengths and addresses.
            if (diag.IsProduced)
            {
                showProduced(diag);
            }
            else
            {
                showConsumed(diag);
            }

            // Handlers are re-subscribed only when the parent changes; every += adds another call,
            // so repeated calls with the same parent would otherwise move the tooltip several
            // times per mouse move.
            if (this.parent != null)
            {
                if (this.parent != parent)
                {
                    RemoveEvents();
                    this.parent = parent;
                    AddEvents();
                }
            }
            else
            {
                this.parent = parent;
                AddEvents();
            }

            // Positions the form before showing it, so it does not appear at a stale location.
            updateLocation();

            // show tooltip without activating it
            ShowWindow(this.Handle, 8);
        }

        private void showConsumed(Driver.CEthernetIP_ConnectionDiag diag)
        {
            // Consumed connections never show the tag bar; the barVisible guard ensures the bar's
            // height is subtracted only once.
            if (barVisible)
            {
                Width = MinimumSize.Width;
                pnlTop.Visible = false;
                Height -= pnlTop.Height;
                barVisible = false;
            }

            // For consumed connections the " (cytaRio)" suffix fills {1} (Target) in the first row
            // and {0} (Originator) in the second. showProduced does the reverse.
            lbOT.Text = string.Format(lbOTstr, "", " (cytaRio)");
            // X8 gives eight uppercase hex digits, e.g. a connection ID of 26 becomes
            // "0x0000001A".
            lbOT_Id.Text = @"0x" + diag.ConnectionID_OT.ToString("X8");
            // Lengths above 6 are shown split, e.g. 206 becomes "6 + 200"; 6 or less is shown
            // unchanged.
            lbOT_Data.Text = diag.DataLength_OT > 6 ? "6 + " + (diag.DataLength_OT - 6).ToString() : diag.DataLength_OT.ToString();
            // For consumed connections, the first row runs from RecSourceIpAddress to PdaIpAddress
            // and the second from PdaIpAddress to SendDestIpAddress.
            lbOT_Source.Text = Utility.TextHelper.PrintIPAddress(diag.RecSourceIpAddress);
            lbOT_Dest.Text = Utility.TextHelper.PrintIPAddress(diag.PdaIpAddress);

            lbTO.Text = string.Format(lbTOstr, "", " (cytaRio)");
            lbTO_Id.Text = @"0x" + diag.ConnectionID_TO.ToString("X8");
            // Same split with a threshold of 2, e.g. 10 becomes "2 + 8".
            lbTO_Data.Text = diag.DataLength_TO > 2 ? "2 + " + (diag.DataLength_TO - 2).ToString() : diag.DataLength_TO.ToString();
            lbTO_Source.Text = Utility.TextHelper.PrintIPAddress(diag.PdaIpAddress);
            lbTO_Dest.Text = Utility.TextHelper.PrintIPAddress(diag.SendDestIpAddress);
        }

        private void showProduced(Driver.CEthernetIP_ConnectionDiag diag)
        {
            // A non-empty tag shows the bar and widens the form to the tag label's right edge plus
            // 5 px, but never below the minimum; e.g. lbTag.Right of 300 gives Width 305.
            if (!String.IsNullOrEmpty(diag.ProducedTag))
            {
                lbTag.Text = diag.ProducedTag;
                Width = Math.Max(MinimumSize.Width, lbTag.Right + 5);
                // Height grows only when the bar was hidden, which keeps Height consistent with
                // barVisible across repeated calls.
                if (!barVisible)
                {
                    pnlTop.Visible = true;
                    Height += pnlTop.Height;
                    barVisible = true;
                }
            }
            else
            {
                if (barVisible)
                {
                    Width = MinimumSize.Width;
                    pnlTop.Visible = false;
                    Height -= pnlTop.Height;
                    barVisible = false;
                }
            }

            // The produced case mirrors showConsumed: the first row takes the TO-side ID and
            // length and the second row the OT-side ones.
            lbOT.Text = string.Format(lbOTstr, " (cytaRio)", "");
            lbOT_Id.Text = @"0x" + diag.ConnectionID_TO.ToString("X8");
            // The split threshold depends on the bar: with a tag, DataLength_TO of 10 shows "2 +
            // 8"; without one it shows "6 + 4".
            if (barVisible)
            {
                lbOT_Data.Text = diag.DataLength_TO > 2 ? "2 + " + (diag.DataLength_TO - 2).ToString() : diag.DataLength_TO.ToString();
            }
            else
            {
                lbOT_Data.Text = diag.DataLength_TO > 6 ? "6 + " + (diag.DataLength_TO - 6).ToString() : diag.DataLength_TO.ToString();
            }
            lbOT_Source.Text = Utility.TextHelper.PrintIPAddress(diag.PdaIpAddress);
            lbOT_Dest.Text = Utility.TextHelper.PrintIPAddress(diag.SendDestIpAddress);

            lbTO.Text = string.Format(lbTOstr, " (cytaRio)", "");
            lbTO_Id.Text = @"0x" + diag.ConnectionID_OT.ToString("X8");
            lbTO_Data.Text = diag.DataLength_OT > 2 ? "2 + " + (diag.DataLength_OT - 2).ToString() : diag.DataLength_OT.ToString();
            lbTO_Source.Text = Utility.TextHelper.PrintIPAddress(diag.RecSourceIpAddress);
            lbTO_Dest.Text = Utility.TextHelper.PrintIPAddress(diag.PdaIpAddress);
        }

        /// <summary>
        /// Must be paired with RemoveEvents on the same parent; removal works with a new delegate
        /// instance because delegates compare equal by target and method.
        /// </summary>
        private void AddEvents()
        {
            parent.MouseMove += new MouseEventHandler(parent_MouseMove);
            parent.MouseLeave += new EventHandler(parent_MouseLeave);
        }
        private void RemoveEvents()
        {
            parent.MouseMove -= new MouseEventHandler(parent_MouseMove);
            parent.MouseLeave -= new EventHandler(parent_MouseLeave);
        }

        /// <summary>
        /// Keeps the tooltip trailing the cursor while it moves over the parent.
        /// </summary>
        void parent_MouseMove(object sender, MouseEventArgs e)
        {
            updateLocation();
        }
        /// <summary>
        /// Leaving the parent hides the tooltip and detaches it; the next ShowToolTip call
        /// re-subscribes through the null-parent branch.
        /// </summary>
        void parent_MouseLeave(object sender, EventArgs e)
        {
            Hide();
            RemoveEvents();
            parent = null;
        }

        /// <summary>
        /// Places the form 2 px right of and 24 px below the cursor, and flips it when it would
        /// leave the working area of the parent's screen.
        /// </summary>
        private void updateLocation()
        {
            Point pt = Cursor.Position;
            pt.X += 2;
            pt.Y += 24;
            Screen screen = Screen.FromControl(parent);

            // E.g. working-area bottom 1040, cursor Y 1000: pt.Y is 1024, room 16 < Height 228, so
            // pt.Y becomes 1024 - 254 = 770 and the form ends at 998, above the cursor.
            if (screen.WorkingArea.Bottom - pt.Y < Height)
                pt.Y -= Height + 26;
            // When shifted, pt.X becomes cursor X + 8 - Width, so the right edge ends 8 px right
            // of the cursor.
            if (screen.WorkingArea.Right - pt.X < Width)
                pt.X -= Width - 6;

            Location = pt;
        }
    }

    /// <summary>
    /// Control for drawing Gradient Waiting Bar.
    /// </summary>
    public class GradientWaitingBar : Control
    {
        /// <summary>
        /// Initial size applied in the constructor before the timer and colors are set up.
        /// </summary>
        private const int defaultWidth = 50;
        private const int defaultHeight = 18;
        private System.Windows.Forms.Timer gradientTimer;
        private System.ComponentModel.IContainer components;
        private Color gradientStartColor;
        private Color gradientColor;
        private Bitmap gradientImage;
        /// <summary>
        /// Scroll position in pixels, from 0 to the client width or height; it is advanced by the
        /// timer and consumed by OnPaint.
        /// </summary>
        private int currentOffset;
        /// <summary>
        /// Pixels added to currentOffset on each timer tick.
        /// </summary>
        private int gradientSpeed;
        private Direction direction;
        /// <summary>
        /// Initializes a new instance of the <see cref="GradientWaitingBar"/> class.
        /// </summary>
        public GradientWaitingBar()
        {
            gradientSpeed = 5;
            // Double buffering and painting everything in WM_PAINT avoid flicker, since the
            // control repaints on every tick.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            Left = 0;
            Top = 0;
            Width = defaultWidth;
            Height = defaultHeight;
            // The Width and Height assignments already raise OnSizeChanged and so RebuildGradient,
            // before the colors are assigned below.
            InitializeComponent();
            // The animation runs only while the control is enabled; OnEnabledChanged keeps the two
            // in step afterwards.
            gradientTimer.Enabled = Enabled;
            this.gradientStartColor = Color.White;
            this.gradientColor = Color.Blue;
            BackColor = gradientStartColor;
            // Builds the bitmap again, now with the assigned colors.
            RebuildGradient();
        }
        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            gradientTimer = new System.Windows.Forms.Timer(components);
            gradientTimer.Tick += new EventHandler(this.GradientTimer_Tick);
            gradientTimer.Interval = 10;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing components also disposes the timer, which was created with this
                // container.
                if (components != null)
                    components.Dispose();
                // The bitmap is owned here and replaced on every rebuild, so only the current one
                // is left to release.
                if (gradientImage != null)
                {
                    gradientImage.Dispose();
                    gradientImage = null;
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Gets or sets the Interval of timer tick count for Speed of GradientWaitingBar
        /// </summary>
        /// <value>The System.Windows.Forms.Timer Ticks count.</value>
        [Description("Gets or sets the Interval of timer tick count for Speed of GradientWaitingBar"), Category("Behavior")]
        public int MyTimerIntervalSpeed
        {
            // Timer interval in milliseconds between ticks; 10 by default.
            get { return gradientTimer.Interval; }
            set { gradientTimer.Interval = value; }
        }
        /// <summary>
        /// Gets or sets the speed of gradient for GradientWaitingBar
        /// </summary>
        /// <value>The gradient speed of GradientWaitingBar.</value>
        [Description("Gets or sets the speed of gradient for GradientWaitingBar"), Category("Behavior")]
        public int GradientSpeed
        {
            get { return gradientSpeed; }
            set { gradientSpeed = value; }
        }
        /// <summary>
        /// Gets or sets the starting color of the gradient for GradientWaitingBar
        /// </summary>
        /// <value>The starting color of the gradient for GradientWaitingBar.</value>
        [Description("Gets or sets the starting color of the gradient for GradientWaitingBar"), Category("Appearance")]
        public Color GradientStartColor
        {
            get { return gradientStartColor; }
            // Each appearance setter rebuilds the bitmap immediately so the next paint uses the
            // new value.
            set { gradientStartColor = value; RebuildGradient(); }
        }
        /// <summary>
        /// Gets or sets the ending color of the gradient for GradientWaitingBar
        /// </summary>
        /// <value>The ending color of the gradient for GradientWaitingBar.</value>
        [Description("Gets or sets the ending color of the gradient for GradientWaitingBar"), Category("Appearance")]
        public Color GradientColor
        {
            get { return gradientColor; }
            set { gradientColor = value; RebuildGradient(); }
        }
        /// <summary>
        /// Gets or sets the direction of scrolling the gradient
        /// </summary>
        /// <value>The direction of scrolling the gradient.</value>
        [Description("Gets or sets the direction of scrolling the gradient"), Category("Appearance")]
        public Direction DirectionOfScroll
        {
            get { return direction; }
            set { direction = value; RebuildGradient(); }
        }
        /// <summary>
        /// Raises the <see cref="E:EnabledChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // Enabling or disabling the control starts or stops the animation.
            gradientTimer.Enabled = Enabled;
            base.OnEnabledChanged(e);
        }
        /// <summary>
        /// Rebuilds the bitmap data whenever the object size changes.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the object size parameters.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            RebuildGradient();
            base.OnSizeChanged(e);
        }
        /// <summary>
        /// Paint event handler.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the paint parameters.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Draws the bitmap in two pieces so it scrolls with wraparound: e.g. width 50, offset
            // 20 puts bitmap columns 0-29 at x 20-49, then columns 30-49 at x 0-19.
            if (gradientImage != null)
            {
                Graphics g = e.Graphics;
                Rectangle r = ClientRectangle;
                if (direction == Direction.Horizontal)
                {
                    // r becomes the source strip of the last currentOffset columns, which the
                    // second DrawImage places at the left edge.
                    r.X = r.Width - currentOffset;
                    r.Width = currentOffset;
                    g.DrawImage(gradientImage, currentOffset, 0, ClientRectangle, GraphicsUnit.Pixel);
                    g.DrawImage(gradientImage, 0, 0, r, GraphicsUnit.Pixel);
                }
                else
                {
                    // Vertical counterpart: the bottom currentOffset rows are redrawn at the top.
                    r.Y = r.Height - currentOffset;
                    r.Height = currentOffset;
                    g.DrawImage(gradientImage, 0, currentOffset, ClientRectangle, GraphicsUnit.Pixel);
                    g.DrawImage(gradientImage, 0, 0, r, GraphicsUnit.Pixel);
                }
            }
            base.OnPaint(e);
        }
        /// <summary>
        /// Event handler for gradientTimer.Tick.
        /// </summary>
        /// <param name="sender">The GradientWaitingBar instance.</param>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
        private void GradientTimer_Tick(object sender, EventArgs e)
        {
            // E.g. width 50, speed 5: the offset goes 0, 5, ..., 50, then 55 exceeds 50 and resets
            // to 0 rather than to the remainder.
            currentOffset += gradientSpeed;
            if (direction == Direction.Horizontal)
            {
                if (currentOffset > ClientSize.Width)
                    currentOffset = 0;
            }
            else
            {
                if (currentOffset > ClientSize.Height)
                    currentOffset = 0;
            }
            // Invalidate schedules OnPaint to draw the new offset.
            Invalidate();
        }
        /// <summary>
        /// Rebuilds the gradient by creating a two-color Bitmap.
        /// </summary>
        private void RebuildGradient()
        {
            // A bitmap cannot be created with zero width or height, so rebuilding waits until the
            // control has a real size.
            if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
                return;
            if (gradientImage != null)
                gradientImage.Dispose();
            Graphics g = null;
            g = Graphics.FromHwnd(Handle);
            // The bitmap is created from the control's Graphics so it matches the control's
            // resolution.
            gradientImage = new Bitmap(ClientRectangle.Width, ClientRectangle.Height, g);
            g.Dispose();
            Brush b1, b2;
            Rectangle r1, r2;
            if (direction == Direction.Horizontal)
            {
                r1 = ClientRectangle;
                // Splits the bitmap into halves running start color to end color and back, so both
                // edges share the start color and the wrap has no seam; e.g. width 50 gives r1 at
                // x 0-25 and r2 at x 25-50.
                r1.Width = ClientRectangle.Width / 2 + 1;
                r2 = r1;
                r2.X = ClientRectangle.Width / 2;
                r2.Width = ClientRectangle.Width / 2 + 1;
                b1 = new System.Drawing.Drawing2D.LinearGradientBrush(r1,
                    gradientStartColor, gradientColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                b2 = new System.Drawing.Drawing2D.LinearGradientBrush(r2,
                    gradientColor, gradientStartColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
            }
            else
            {
                r1 = ClientRectangle;
                r1.Height = ClientRectangle.Height / 2 + 1;
                r2 = r1;
                r2.Y = ClientRectangle.Height / 2;
                r2.Height = ClientRectangle.Height / 2 + 1;
                b1 = new System.Drawing.Drawing2D.LinearGradientBrush(r1,
                    gradientStartColor, gradientColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                b2 = new System.Drawing.Drawing2D.LinearGradientBrush(r2,
                    gradientColor, gradientStartColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            }
            Graphics ig = Graphics.FromImage(gradientImage);
            // b2 is filled first so that b1 paints the shared middle column.
            ig.FillRectangle(b2, r2);
            ig.FillRectangle(b1, r1);
            ig.Dispose();
        }
        /// <summary>
        /// Enumeration type for the direction of moving.
        /// </summary>
        public enum Direction
        {
            /// <summary>
            /// Scrolls horizontally.
            /// </summary>
            Horizontal,
            /// <summary>
            /// Scrolls vertically.
            /// </summary>
            Vertical
        }
    }
    /// <summary>
    /// Dialog-form for goto function of Hex-Viewer.
    /// </summary>
    public class HexGotoForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbAddr;
        private System.Windows.Forms.Label lbHex;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;
        /// <summary>
        /// Selects hex or decimal parsing in Addr; the same flag shows the lbHex hint label.
        /// </summary>
        private bool isHex;
        /// <summary>
        /// Initializes a new instance of the <see cref="HexGotoForm" /> class.
        /// </summary>
        /// <param name="isHex">if set to <c>true</c> [is hex].</param>
        public HexGotoForm(bool isHex)
        {
            InitializeComponent();
            this.isHex = isHex;
            lbHex.Visible = isHex;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container when one was created.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HexGotoForm));
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tbAddr = new System.Windows.Forms.TextBox();
            this.lbHex = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.Name = "btCancel";
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbAddr
            // 
            resources.ApplyResources(this.tbAddr, "tbAddr");
            this.tbAddr.Name = "tbAddr";
            // 
            // lbHex
            // 
            resources.ApplyResources(this.lbHex, "lbHex");
            this.lbHex.Name = "lbHex";
            // 
            // HexGotoForm
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ControlBox = false;
            this.Controls.Add(this.lbHex);
            this.Controls.Add(this.tbAddr);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "HexGotoForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Gets the address.
        /// </summary>
        /// <value>The address.</value>
        public int Addr
        {
            // Any parse failure returns 0, so an empty, invalid or overflowing entry cannot be
            // told apart from an entered 0. Hex "1A" gives 26, "FFFFFFFF" gives -1, and "0x1A"
            // fails because HexNumber allows no prefix.
            get
            {
                try
                {
                    return isHex ? Int32.Parse(tbAddr.Text, System.Globalization.NumberStyles.HexNumber) : Int32.Parse(tbAddr.Text);
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }
         
        private void btOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modally shown form; the caller reads Addr only after
            // OK.
            this.DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // Closes the dialog without a result, so Addr is not meant to be used.
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
