// Stand-in for DevExpress.Utils.ToolTip.ViewInfo: the layout of a tooltip window; own code written from the callers.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils.ToolTip.ViewInfo
{
    public abstract class ToolTipViewInfoBase
    {
        protected const int Padding = 4, Indent = 6;
        public ToolTipControllerShowEventArgs ShowArgs { get; protected set; }
        public AppearanceObject PaintAppearance { get; } = new AppearanceObject();
        public Rectangle Bounds { get; protected set; }
        public Rectangle ContentBounds { get; protected set; }

        public virtual void Calculate(ToolTipControllerShowEventArgs args, Point position)
        {
            ShowArgs = args;
            UpdatePaintAppearance();
        }

        /// <summary>Used when the size was changed from outside (CalcSize event).</summary>
        public virtual void SetSize(Size size)
        {
            Bounds = new Rectangle(Bounds.Location, size);
            ContentBounds = new Rectangle(Padding, Padding, size.Width - 2 * Padding, size.Height - 2 * Padding);
        }

        protected virtual UserLookAndFeel GetLookAndFeel(ToolTipControllerShowEventArgs args) => UserLookAndFeel.Default;
        public Rectangle GetWorkingArea(Point position) => Screen.GetWorkingArea(position);

        protected virtual void UpdatePaintAppearance()
        {
            var lf = GetLookAndFeel(ShowArgs);
            AppearanceHelper.Combine(PaintAppearance, new[] { ShowArgs.Appearance },
                new AppearanceDefault(LookAndFeelHelper.GetSystemColor(lf, SystemColors.InfoText), LookAndFeelHelper.GetSystemColor(lf, SystemColors.Info), Color.Black));
        }

        protected Size CalcTextSize(string text, AppearanceObject appearance) => CalcTextSize(text, appearance, 0);
        protected Size CalcTextSize(string text, AppearanceObject appearance, int maxWidth)
        {
            if (string.IsNullOrEmpty(text)) return Size.Empty;
            if (maxWidth <= 0) maxWidth = GetWorkingArea(Point.Empty).Width * 2 / 3;
            GraphicsInfo.Default.AddGraphics(null);
            try
            {
                var g = GraphicsInfo.Default.Cache.Graphics;
                return Size.Ceiling(g.MeasureString(text, appearance.Font, maxWidth, appearance.GetStringFormat(TextOptions.DefaultOptionsMultiLine)));
            }
            finally { GraphicsInfo.Default.ReleaseGraphics(); }
        }
    }

    /// <summary>Image at the left, title above the text.</summary>
    public class ToolTipViewInfo : ToolTipViewInfoBase
    {
        public ToolTipViewInfo() { }
        public AppearanceObject PaintAppearanceTitle { get; } = new AppearanceObject();
        public Rectangle TitleBounds { get; protected set; }
        public Rectangle TextBounds { get; protected set; }
        public Rectangle ImageBounds { get; protected set; }

        protected override void UpdatePaintAppearance()
        {
            base.UpdatePaintAppearance();
            var lf = GetLookAndFeel(ShowArgs);
            AppearanceHelper.Combine(PaintAppearanceTitle, new[] { ShowArgs.AppearanceTitle },
                new AppearanceDefault(LookAndFeelHelper.GetSystemColor(lf, SystemColors.InfoText), LookAndFeelHelper.GetSystemColor(lf, SystemColors.Info), Color.Black,
                    new Font(PaintAppearance.Font, FontStyle.Bold)));
        }

        protected virtual Size CalcTitleSize() => CalcTextSize(ShowArgs.GetTitleText(), PaintAppearanceTitle);

        public override void Calculate(ToolTipControllerShowEventArgs args, Point position)
        {
            base.Calculate(args, position);
            Size image = new ToolTipControllerImage(args).Size;
            Size title = CalcTitleSize();
            Size text = CalcTextSize(args.GetToolTipText(), PaintAppearance);
            int x = Padding + (image.Width > 0 ? image.Width + Indent : 0);
            int y = Padding;
            TitleBounds = new Rectangle(x, y, title.Width, title.Height);
            if (title.Height > 0) y += title.Height + (text.Height > 0 ? Indent : 0);
            TextBounds = new Rectangle(x, y, text.Width, text.Height);
            ImageBounds = new Rectangle(Padding, Padding, image.Width, image.Height);
            int w = Math.Max(title.Width, text.Width) + x - Padding;
            int h = Math.Max(y + text.Height, Padding + image.Height) - Padding;
            ContentBounds = new Rectangle(Padding, Padding, w, h);
            Bounds = new Rectangle(position, new Size(w + 2 * Padding, h + 2 * Padding));
        }

        public override void SetSize(Size size)
        {
            base.SetSize(size);
            int right = ContentBounds.Right;
            TitleBounds = new Rectangle(TitleBounds.X, TitleBounds.Y, Math.Max(0, right - TitleBounds.X), TitleBounds.Height);
            TextBounds = new Rectangle(TextBounds.X, TextBounds.Y, Math.Max(0, right - TextBounds.X), Math.Max(TextBounds.Height, ContentBounds.Bottom - TextBounds.Y));
        }
    }
}
