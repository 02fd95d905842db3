// The header strip above the content pages of the main window's panels (PanelHW, PanelGroups): the
// page's title (Text) in bold, followed by a normal text and the state of the page's node (read only,
// unlicensed, limited), on the panel's colour.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Controls
{
    /// <summary>What the header shows after its texts: the state of the page's node (its handler's iopf).</summary>
    public enum HeaderExtraTextDisplayInfo
    {
        None,
        ReadOnly,
        Unlicensed,
        Limited,
    }

    public class HeaderStrip : Control
    {
        private string normalText = "";
        private bool hot;
        private bool pressed;

        public HeaderStrip()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Border3DStyle Border3DStyle { get; set; } = Border3DStyle.Flat;
        public Color HotTrackingColor { get; set; } = SystemColors.HotTrack;
        public Color PressedForeColor { get; set; } = SystemColors.ControlText;
        public HeaderExtraTextDisplayInfo ExtraTextInfo
        {
            get { return extraTextInfo; }
            set { extraTextInfo = value; Invalidate(); }
        }
        private HeaderExtraTextDisplayInfo extraTextInfo;

        /// <summary>The text shown in the normal font after the title.</summary>
        public string NormalText
        {
            get { return normalText; }
            set { normalText = value ?? ""; Invalidate(); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e) { hot = true; Invalidate(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { hot = false; pressed = false; Invalidate(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { pressed = true; Invalidate(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { pressed = false; Invalidate(); base.OnMouseUp(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            using (Brush back = new SolidBrush(hot ? HotTrackingColor : BackColor))
                e.Graphics.FillRectangle(back, r);
            ControlPaint.DrawBorder3D(e.Graphics, r, Border3DStyle);
            Color fore = pressed ? PressedForeColor : ForeColor;
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            Rectangle textArea = Rectangle.Inflate(r, -4, 0);
            TextRenderer.DrawText(e.Graphics, Text, Font, textArea, fore, flags);
            string shown = extraTextInfo == HeaderExtraTextDisplayInfo.None ? normalText : normalText + " (" + iomf.ioma(extraTextInfo.ToString()) + ")";
            if (shown.Length > 0)
            {
                int width = TextRenderer.MeasureText(e.Graphics, Text, Font, textArea.Size, flags).Width;
                using (Font normal = new Font(Font, FontStyle.Regular))
                    TextRenderer.DrawText(e.Graphics, shown, normal, new Rectangle(textArea.X + width, textArea.Y, Math.Max(0, textArea.Width - width), textArea.Height), fore, flags);
            }
        }
    }
}
