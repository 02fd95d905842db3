// Stand-in for the DevExpress appearance objects (colours, font and text layout of a painted element); own code written from the callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    public class AppearanceOptions
    {
        internal AppearanceObject Owner;
        bool useBackColor, useForeColor, useFont, useTextOptions, useBorderColor, useImage;
        bool Set(ref bool field, bool value) { if (field != value) { field = value; Owner?.OnChanged(); } return value; }
        public bool UseBackColor { get => useBackColor; set => Set(ref useBackColor, value); }
        public bool UseForeColor { get => useForeColor; set => Set(ref useForeColor, value); }
        public bool UseFont { get => useFont; set => Set(ref useFont, value); }
        public bool UseTextOptions { get => useTextOptions; set => Set(ref useTextOptions, value); }
        public bool UseBorderColor { get => useBorderColor; set => Set(ref useBorderColor, value); }
        public bool UseImage { get => useImage; set => Set(ref useImage, value); }
        public void Assign(AppearanceOptions o)
        {
            useBackColor = o.useBackColor; useForeColor = o.useForeColor; useFont = o.useFont;
            useTextOptions = o.useTextOptions; useBorderColor = o.useBorderColor; useImage = o.useImage;
            Owner?.OnChanged();
        }
    }

    public class TextOptions
    {
        internal AppearanceObject Owner;
        HorzAlignment hAlignment; VertAlignment vAlignment; WordWrap wordWrap; Trimming trimming;

        public TextOptions() { }
        public TextOptions(HorzAlignment h, VertAlignment v, WordWrap wrap, Trimming trimming)
        { hAlignment = h; vAlignment = v; wordWrap = wrap; this.trimming = trimming; }

        public static readonly TextOptions DefaultOptions = new TextOptions(HorzAlignment.Near, VertAlignment.Center, WordWrap.NoWrap, Trimming.Character);
        public static readonly TextOptions DefaultOptionsNoWrap = new TextOptions(HorzAlignment.Near, VertAlignment.Center, WordWrap.NoWrap, Trimming.EllipsisCharacter);
        public static readonly TextOptions DefaultOptionsMultiLine = new TextOptions(HorzAlignment.Near, VertAlignment.Top, WordWrap.Wrap, Trimming.Word);

        void Changed() => Owner?.OnChanged();
        public HorzAlignment HAlignment { get => hAlignment; set { hAlignment = value; Changed(); } }
        public VertAlignment VAlignment { get => vAlignment; set { vAlignment = value; Changed(); } }
        public WordWrap WordWrap { get => wordWrap; set { wordWrap = value; Changed(); } }
        public Trimming Trimming { get => trimming; set { trimming = value; Changed(); } }

        public void Assign(TextOptions o)
        { hAlignment = o.hAlignment; vAlignment = o.vAlignment; wordWrap = o.wordWrap; trimming = o.trimming; Owner?.OnChanged(); }

        public StringFormat GetStringFormat() => GetStringFormat(DefaultOptions);

        /// <summary>Values left at Default are taken from <paramref name="defaults"/>.</summary>
        public StringFormat GetStringFormat(TextOptions defaults)
        {
            defaults = defaults ?? DefaultOptions;
            var h = hAlignment == HorzAlignment.Default ? defaults.hAlignment : hAlignment;
            var v = vAlignment == VertAlignment.Default ? defaults.vAlignment : vAlignment;
            var w = wordWrap == WordWrap.Default ? defaults.wordWrap : wordWrap;
            var t = trimming == Trimming.Default ? defaults.trimming : trimming;
            var f = new StringFormat();
            f.Alignment = h == HorzAlignment.Center ? StringAlignment.Center : h == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
            f.LineAlignment = v == VertAlignment.Top ? StringAlignment.Near : v == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;
            if (w != WordWrap.Wrap) f.FormatFlags |= StringFormatFlags.NoWrap;
            switch (t)
            {
                case Trimming.None: f.Trimming = StringTrimming.None; break;
                case Trimming.Word: f.Trimming = StringTrimming.Word; break;
                case Trimming.EllipsisCharacter: f.Trimming = StringTrimming.EllipsisCharacter; break;
                case Trimming.EllipsisWord: f.Trimming = StringTrimming.EllipsisWord; break;
                case Trimming.EllipsisPath: f.Trimming = StringTrimming.EllipsisPath; break;
                default: f.Trimming = StringTrimming.Character; break;
            }
            return f;
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class AppearanceObject : ICloneable, IDisposable
    {
        static Font defaultFont;
        public static Font DefaultFont
        {
            get => defaultFont ?? (defaultFont = new Font("Tahoma", 8.25f));
            set => defaultFont = value;
        }

        Color backColor = Color.Empty, backColor2 = Color.Empty, foreColor = Color.Empty, borderColor = Color.Empty;
        Font font;
        Image image;
        LinearGradientMode gradientMode = LinearGradientMode.Horizontal;
        int lockUpdate;

        public AppearanceObject()
        {
            Options = new AppearanceOptions { Owner = this };
            TextOptions = new TextOptions { Owner = this };
        }
        public AppearanceObject(string name) : this() { Name = name; }
        public AppearanceObject(AppearanceObject source) : this() { if (source != null) Assign(source); }

        public event EventHandler Changed;
        internal void OnChanged() { if (lockUpdate == 0) Changed?.Invoke(this, EventArgs.Empty); }
        public void BeginUpdate() => lockUpdate++;
        public void EndUpdate() { if (--lockUpdate == 0) OnChanged(); }
        public void CancelUpdate() => lockUpdate--;

        public string Name { get; set; }
        public AppearanceOptions Options { get; }
        public TextOptions TextOptions { get; }

        public Color BackColor { get => backColor; set { backColor = value; Options.UseBackColor = true; OnChanged(); } }
        public Color BackColor2 { get => backColor2; set { backColor2 = value; OnChanged(); } }
        public Color ForeColor { get => foreColor; set { foreColor = value; Options.UseForeColor = true; OnChanged(); } }
        public Color BorderColor { get => borderColor; set { borderColor = value; Options.UseBorderColor = true; OnChanged(); } }
        public Font Font { get => font ?? DefaultFont; set { font = value; Options.UseFont = value != null; OnChanged(); } }
        public Image Image { get => image; set { image = value; Options.UseImage = value != null; OnChanged(); } }
        public LinearGradientMode GradientMode { get => gradientMode; set { gradientMode = value; OnChanged(); } }

        public virtual void Assign(AppearanceObject source)
        {
            if (source == null) return;
            lockUpdate++;
            backColor = source.backColor; backColor2 = source.backColor2; foreColor = source.foreColor; borderColor = source.borderColor;
            font = source.font; image = source.image; gradientMode = source.gradientMode;
            Options.Assign(source.Options);
            TextOptions.Assign(source.TextOptions);
            lockUpdate--;
            OnChanged();
        }

        /// <summary>Takes the values that <paramref name="source"/> uses and this object does not.</summary>
        public void Combine(AppearanceObject source)
        {
            if (source == null) return;
            if (!Options.UseBackColor && source.Options.UseBackColor) { BackColor = source.backColor; BackColor2 = source.backColor2; GradientMode = source.gradientMode; }
            if (!Options.UseForeColor && source.Options.UseForeColor) ForeColor = source.foreColor;
            if (!Options.UseBorderColor && source.Options.UseBorderColor) BorderColor = source.borderColor;
            if (!Options.UseFont && source.Options.UseFont) Font = source.font;
            if (!Options.UseImage && source.Options.UseImage) Image = source.image;
            if (!Options.UseTextOptions && source.Options.UseTextOptions) TextOptions.Assign(source.TextOptions);
        }

        public virtual void Reset()
        {
            lockUpdate++;
            backColor = backColor2 = foreColor = borderColor = Color.Empty;
            font = null; image = null; gradientMode = LinearGradientMode.Horizontal;
            Options.Assign(new AppearanceOptions());
            TextOptions.Assign(new TextOptions());
            lockUpdate--;
            OnChanged();
        }

        public virtual object Clone()
        {
            var c = (AppearanceObject)Activator.CreateInstance(GetType());
            c.Name = Name;
            c.Assign(this);
            return c;
        }

        public void Dispose() { }

        public Color GetBackColor() => backColor.IsEmpty ? SystemColors.Window : backColor;
        public Color GetForeColor() => foreColor.IsEmpty ? SystemColors.WindowText : foreColor;
        public Color GetBorderColor() => borderColor.IsEmpty ? SystemColors.ControlDark : borderColor;
        public Font GetFont() => Font;
        public StringFormat GetStringFormat() => TextOptions.GetStringFormat();
        public StringFormat GetStringFormat(TextOptions defaults) => TextOptions.GetStringFormat(defaults);

        public Brush GetForeBrush(GraphicsCache cache) => cache.GetSolidBrush(GetForeColor());
        public Brush GetBackBrush(GraphicsCache cache) => cache.GetSolidBrush(GetBackColor());
        public Brush GetBackBrush(GraphicsCache cache, Rectangle bounds)
        {
            if (backColor2.IsEmpty || bounds.Width <= 0 || bounds.Height <= 0) return GetBackBrush(cache);
            return cache.GetGradientBrush(bounds, GetBackColor(), backColor2, gradientMode);
        }

        public void FillRectangle(GraphicsCache cache, Rectangle bounds) => cache.FillRectangle(GetBackBrush(cache, bounds), bounds);
        public void DrawBackground(GraphicsCache cache, Rectangle bounds) => FillRectangle(cache, bounds);
        public void DrawBackground(Graphics g, GraphicsCache cache, Rectangle bounds) => FillRectangle(cache, bounds);

        public void DrawString(GraphicsCache cache, string text, Rectangle bounds) => DrawString(cache, text, bounds, GetStringFormat());
        public void DrawString(GraphicsCache cache, string text, Rectangle bounds, Brush foreBrush) => cache.DrawString(text, Font, foreBrush, bounds, GetStringFormat());
        public void DrawString(GraphicsCache cache, string text, Rectangle bounds, StringFormat format) => cache.DrawString(text, Font, GetForeBrush(cache), bounds, format);
        public void DrawString(GraphicsCache cache, string text, Rectangle bounds, Font font, StringFormat format) => cache.DrawString(text, font, GetForeBrush(cache), bounds, format);

        public SizeF CalcTextSize(Graphics g, string text, int width) => CalcTextSize(g, GetStringFormat(), text, width);
        public SizeF CalcTextSize(Graphics g, StringFormat format, string text, int width)
            => g.MeasureString(text ?? string.Empty, Font, width > 0 ? width : int.MaxValue, format);
        public SizeF CalcTextSize(GraphicsCache cache, string text, int width) => CalcTextSize(cache.Graphics, text, width);
        public Size CalcTextSizeInt(GraphicsCache cache, string text, int width) => Size.Ceiling(CalcTextSize(cache.Graphics, text, width));

        public override string ToString() => Name ?? GetType().Name;
    }

    public class SerializableAppearanceObject : AppearanceObject
    {
        public SerializableAppearanceObject() { }
        public SerializableAppearanceObject(string name) : base(name) { }
    }

    /// <summary>Fallback values for an appearance that its own settings do not give.</summary>
    public class AppearanceDefault
    {
        public AppearanceDefault() { }
        public AppearanceDefault(Color foreColor, Color backColor) : this(foreColor, backColor, Color.Empty) { }
        public AppearanceDefault(Color foreColor, Color backColor, Color borderColor) : this(foreColor, backColor, borderColor, null) { }
        public AppearanceDefault(Color foreColor, Color backColor, Font font) : this(foreColor, backColor, Color.Empty, font) { }
        public AppearanceDefault(Color foreColor, Color backColor, Color borderColor, Font font)
        { ForeColor = foreColor; BackColor = backColor; BorderColor = borderColor; Font = font; }
        public AppearanceDefault(Color foreColor, Color backColor, HorzAlignment hAlignment) : this(foreColor, backColor) { HAlignment = hAlignment; }

        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public Font Font { get; set; }
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public LinearGradientMode GradientMode { get; set; }
    }

    public static class AppearanceHelper
    {
        /// <summary>Fills <paramref name="dest"/> from the first source using each value, then from the defaults.</summary>
        public static void Combine(AppearanceObject dest, AppearanceObject[] sources, AppearanceDefault defaults)
        {
            dest.BeginUpdate();
            dest.Reset();
            if (sources != null)
                foreach (var s in sources) dest.Combine(s);
            if (defaults != null)
            {
                if (!dest.Options.UseForeColor && !defaults.ForeColor.IsEmpty) dest.ForeColor = defaults.ForeColor;
                if (!dest.Options.UseBackColor && !defaults.BackColor.IsEmpty) { dest.BackColor = defaults.BackColor; dest.BackColor2 = defaults.BackColor2; dest.GradientMode = defaults.GradientMode; }
                if (!dest.Options.UseBorderColor && !defaults.BorderColor.IsEmpty) dest.BorderColor = defaults.BorderColor;
                if (!dest.Options.UseFont && defaults.Font != null) dest.Font = defaults.Font;
                if (!dest.Options.UseTextOptions)
                {
                    if (defaults.HAlignment != HorzAlignment.Default) dest.TextOptions.HAlignment = defaults.HAlignment;
                    if (defaults.VAlignment != VertAlignment.Default) dest.TextOptions.VAlignment = defaults.VAlignment;
                }
            }
            dest.CancelUpdate();
        }
        public static void Combine(AppearanceObject dest, AppearanceObject[] sources) => Combine(dest, sources, null);
    }
}
