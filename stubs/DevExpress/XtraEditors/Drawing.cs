// Stand-in for DevExpress.XtraEditors.Drawing: the painters that draw an editor's border, buttons and
// text from its view info; own code written from the callers in this tree.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Drawing
{
    public class ControlGraphicsInfoArgs : ObjectInfoArgs
    {
        public ControlGraphicsInfoArgs(BaseEditViewInfo viewInfo, GraphicsCache cache, Rectangle bounds) : base(cache)
        {
            ViewInfo = viewInfo; Bounds = bounds;
        }
        public BaseEditViewInfo ViewInfo { get; }
    }

    public class EditorButtonObjectInfoArgs : StyleObjectInfoArgs
    {
        public EditorButtonObjectInfoArgs(EditorButton button, AppearanceObject appearance) : base(null, Rectangle.Empty, appearance) { Button = button; }
        public EditorButtonObjectInfoArgs(GraphicsCache cache, EditorButton button, AppearanceObject appearance) : base(cache, Rectangle.Empty, appearance) { Button = button; }
        public EditorButton Button { get; }
    }

    public class EditorButtonObjectCollection : CollectionBase
    {
        public EditorButtonObjectInfoArgs this[int index] => (EditorButtonObjectInfoArgs)List[index];
        public int Add(EditorButtonObjectInfoArgs info) => List.Add(info);
    }

    /// <summary>Draws a closed editor: background and border, then the content (text).</summary>
    public class BaseEditPainter
    {
        public virtual void Draw(ControlGraphicsInfoArgs info)
        {
            BaseEditViewInfo vi = info.ViewInfo;
            if (vi.Bounds != info.Bounds || vi.ClientRect.IsEmpty) vi.CalcViewInfo(info.Bounds);
            DrawBackground(info);
            DrawContent(info);
        }

        /// <summary>
        /// The background is a solid fill of the back colour plus a one-pixel frame in the border
        /// colour whenever the client area is inset. DevExpress draws editor borders through its
        /// border painters and the active skin instead.
        /// </summary>
        protected virtual void DrawBackground(ControlGraphicsInfoArgs info)
        {
            BaseEditViewInfo vi = info.ViewInfo;
            info.Cache.FillRectangle(info.Cache.GetSolidBrush(vi.PaintAppearance.GetBackColor()), vi.Bounds);
            if (vi.ClientRect != vi.Bounds)
                DrawRectangle(info, info.Cache.GetSolidBrush(vi.PaintAppearance.GetBorderColor()), vi.Bounds, 1);
        }

        /// <summary>Draws a frame of the given thickness inside the bounds.</summary>
        protected virtual void DrawRectangle(ControlGraphicsInfoArgs info, Brush brush, Rectangle bounds, int thin)
        {
            Graphics g = info.Graphics;
            g.FillRectangle(brush, bounds.X, bounds.Y, bounds.Width, thin);
            g.FillRectangle(brush, bounds.X, bounds.Bottom - thin, bounds.Width, thin);
            g.FillRectangle(brush, bounds.X, bounds.Y, thin, bounds.Height);
            g.FillRectangle(brush, bounds.Right - thin, bounds.Y, thin, bounds.Height);
        }

        protected virtual void DrawContent(ControlGraphicsInfoArgs info) => DrawText(info);

        protected virtual void DrawText(ControlGraphicsInfoArgs info)
        {
            BaseEditViewInfo vi = info.ViewInfo;
            AppearanceObject a = vi.PaintAppearance;
            using (StringFormat sf = a.GetStringFormat())
                info.Graphics.DrawString(vi.DisplayText ?? string.Empty, a.GetFont(), info.Cache.GetSolidBrush(a.GetForeColor()), vi.ContentRect, sf);
        }
    }

    public class TextEditPainter : BaseEditPainter { }

    public class MemoEditPainter : TextEditPainter
    {
        protected override void DrawText(ControlGraphicsInfoArgs info)
        {
            BaseEditViewInfo vi = info.ViewInfo;
            AppearanceObject a = vi.PaintAppearance;
            using (var sf = new StringFormat(StringFormatFlags.LineLimit) { Trimming = StringTrimming.EllipsisWord })
                info.Graphics.DrawString(vi.DisplayText ?? string.Empty, a.GetFont(), info.Cache.GetSolidBrush(a.GetForeColor()), vi.ContentRect, sf);
        }
    }

    public class ButtonEditPainter : TextEditPainter
    {
        protected override void DrawContent(ControlGraphicsInfoArgs info)
        {
            var vi = info.ViewInfo as ButtonEditViewInfo;
            if (vi != null)
            {
                DrawButtons(info, vi.LeftButtons, true);
                DrawButtons(info, vi.RightButtons, true);
            }
            base.DrawContent(info);
        }

        protected virtual void DrawButtons(ControlGraphicsInfoArgs info, EditorButtonObjectCollection collection, bool drawNormalDisabled)
        {
            foreach (EditorButtonObjectInfoArgs b in collection) DrawButton(info, b);
        }

        /// <summary>A raised button face with the button's image or its kind's symbol.</summary>
        protected virtual void DrawButton(ControlGraphicsInfoArgs info, EditorButtonObjectInfoArgs b)
        {
            Rectangle r = b.Bounds;
            if (r.Width <= 0 || r.Height <= 0) return;
            // Buttons are classic ControlPaint faces rather than skinned DevExpress buttons. An
            // image is centred without scaling. Without an image, the button's display text is
            // drawn centred in place of a drawn glyph.
            ControlPaint.DrawButton(info.Graphics, r, b.Button.Enabled ? ButtonState.Normal : ButtonState.Inactive);
            if (b.Button.Image != null)
            {
                Image img = b.Button.Image;
                info.Graphics.DrawImage(img, r.X + (r.Width - img.Width) / 2, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height);
                return;
            }
            using (var sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                info.Graphics.DrawString(b.Button.GetDisplayText(), info.ViewInfo.PaintAppearance.GetFont(),
                    b.Button.Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, r, sf);
        }
    }

    public class CheckEditPainter : BaseEditPainter
    {
        protected override void DrawContent(ControlGraphicsInfoArgs info)
        {
            var vi = info.ViewInfo as CheckEditViewInfo;
            if (vi == null) { base.DrawContent(info); return; }
            CheckState s = vi.CheckState;
            ButtonState bs = s == CheckState.Checked ? ButtonState.Checked : ButtonState.Normal;
            if (vi.CheckRect.Width > 0 && vi.CheckRect.Height > 0)
            {
                if (s == CheckState.Indeterminate) ControlPaint.DrawMixedCheckBox(info.Graphics, vi.CheckRect, ButtonState.Checked);
                else ControlPaint.DrawCheckBox(info.Graphics, vi.CheckRect, bs | ButtonState.Flat);
            }
            if (!string.IsNullOrEmpty(vi.DisplayText)) base.DrawContent(info);
        }
    }

    public class ProgressBarPainter : BaseEditPainter
    {
        protected override void DrawContent(ControlGraphicsInfoArgs info)
        {
            var vi = info.ViewInfo as ProgressBarViewInfo;
            var item = vi?.Item as Repository.RepositoryItemProgressBar;
            if (vi == null || item == null) { base.DrawContent(info); return; }
            Rectangle r = vi.ClientRect;
            int w = (int)(r.Width * vi.Percent);
            Color c1 = item.StartColor.IsEmpty ? SystemColors.Highlight : item.StartColor;
            Color c2 = item.EndColor.IsEmpty ? c1 : item.EndColor;
            if (w > 0)
            {
                Rectangle bar = new Rectangle(r.X, r.Y, w, r.Height);
                Brush b = c1 == c2 ? info.Cache.GetSolidBrush(c1) : info.Cache.GetGradientBrush(r, c1, c2, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                if (item.ProgressViewStyle == ProgressViewStyle.Broken)
                    for (int x = bar.X; x < bar.Right; x += 8) info.Graphics.FillRectangle(b, x, bar.Y + 1, Math.Min(6, bar.Right - x), bar.Height - 2);
                else info.Graphics.FillRectangle(b, bar);
            }
            if (item.ShowTitle) base.DrawContent(info);
        }
    }
}
