/*
 * Holds display helpers for values shown in views. NumberFormatter turns doubles into text with
 * fixed digit counts and stores its three settings in XML or the profile, and
 * NumberFormatterControl edits one formatter in place with a live sample. ColorList maps a
 * fraction from 0 to 1 to an ARGB colour, stepped or blended, and round-trips through two
 * ';'-separated strings. Two grid editor items pick colours from a fixed set or from a colour
 * dialog, and DragImage wraps the comctl32 drag-image calls for the length of one drag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors.Repository;
using qualelia.Client.Data;

namespace qualelia.View.Utility
{
    /// <summary>Formats numbers with a minimum count of digits before and a fixed count after the point, and a sign for positive numbers.</summary>
    public class NumberFormatter
    {
        /// <summary>
        /// No range checks are made here: Format treats a count below one before the point as one
        /// and a count at or below zero after it as none; a null sign becomes empty.
        /// </summary>
        public NumberFormatter(int nrBeforePoint, int nrAfterPoint, string positiveSign)
        {
            NrBeforePoint = nrBeforePoint;
            NrAfterPoint = nrAfterPoint;
            PositiveSign = positiveSign ?? string.Empty;
        }

        public NumberFormatter() : this(1, 2, string.Empty) { }

        /// <summary>
        /// Copies the three settings; a null source gives the defaults of 1, 2 and no sign.
        /// </summary>
        public NumberFormatter(NumberFormatter other) : this(other?.NrBeforePoint ?? 1, other?.NrAfterPoint ?? 2, other?.PositiveSign ?? string.Empty) { }

        public int NrBeforePoint { get; set; }
        public int NrAfterPoint { get; set; }
        public string PositiveSign { get; set; }

        public string Format(double value)
        {
            // NaN and infinities bypass the pattern and print as the culture writes them.
            if (double.IsNaN(value) || double.IsInfinity(value)) return value.ToString(CultureInfo.CurrentCulture);
            // Builds a custom pattern, e.g. 2 before and 3 after gives "00.000"; the '.' there
            // stands for the culture's decimal separator.
            string f = new string('0', Math.Max(1, NrBeforePoint)) + (NrAfterPoint > 0 ? "." + new string('0', NrAfterPoint) : string.Empty);
            // The magnitude is formatted alone so the code places the sign: with that pattern and
            // "+", 1.5 gives "+01.500" and -1.5 gives "-01.500".
            string s = Math.Abs(value).ToString(f, CultureInfo.CurrentCulture);
            return (value < 0 ? "-" : PositiveSign) + s;
        }

        /// <summary>Takes the digits before and after the point from an example such as "+00.000".</summary>
        public void Parse(string example)
        {
            // A null or empty example leaves all settings unchanged.
            if (string.IsNullOrEmpty(example)) return;
            string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            int start = 0;
            while (start < example.Length && !char.IsDigit(example[start]) && !example.Substring(start).StartsWith(sep)) start++;
            // A lone "-" only marks negatives, so it yields no positive sign.
            PositiveSign = example.Substring(0, start) == "-" ? string.Empty : example.Substring(0, start);
            string rest = example.Substring(start);
            int p = rest.IndexOf(sep, StringComparison.Ordinal);
            // Tracing "+00.000" with a "." separator: prefix "+", rest "00.000", separator at 2,
            // so 2 before and 6 - 2 - 1 = 3 after. "000" without a separator gives 3 and 0.
            NrBeforePoint = Math.Max(1, p < 0 ? rest.Length : p);
            NrAfterPoint = p < 0 ? 0 : rest.Length - p - sep.Length;
        }

        /// <summary>
        /// Both SaveToXml overloads and LoadFromXml use the same three element names.
        /// </summary>
        public void SaveToXml(XmlNode xmlOut)
        {
            xmlOut.AddElement("NumberFormatter_NrBeforePoint", NrBeforePoint);
            xmlOut.AddElement("NumberFormatter_NrAfterPoint", NrAfterPoint);
            xmlOut.AddElement("NumberFormatter_PositiveSign", PositiveSign);
        }

        public void SaveToXml(XmlWriter xmlOut)
        {
            xmlOut.AddElement("NumberFormatter_NrBeforePoint", NrBeforePoint);
            xmlOut.AddElement("NumberFormatter_NrAfterPoint", NrAfterPoint);
            xmlOut.AddElement("NumberFormatter_PositiveSign", PositiveSign);
        }

        /// <summary>
        /// Each read is handed the current value as its default.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            NrBeforePoint = xmlIn.LoadElementInt("NumberFormatter_NrBeforePoint", NrBeforePoint);
            NrAfterPoint = xmlIn.LoadElementInt("NumberFormatter_NrAfterPoint", NrAfterPoint);
            PositiveSign = xmlIn.LoadElementString("NumberFormatter_PositiveSign", PositiveSign);
        }

        /// <summary>
        /// Profile entries reuse the XML element names inside the caller's section.
        /// </summary>
        public void SaveToRegistry(Profiler profiler, string section)
        {
            profiler.WriteProfileInt(section, "NumberFormatter_NrBeforePoint", NrBeforePoint);
            profiler.WriteProfileInt(section, "NumberFormatter_NrAfterPoint", NrAfterPoint);
            profiler.WriteProfileString(section, "NumberFormatter_PositiveSign", PositiveSign);
        }

        public void LoadFromRegistry(Profiler profiler, string section)
        {
            NrBeforePoint = profiler.ReadProfileInt(section, "NumberFormatter_NrBeforePoint", NrBeforePoint);
            NrAfterPoint = profiler.ReadProfileInt(section, "NumberFormatter_NrAfterPoint", NrAfterPoint);
            PositiveSign = profiler.ReadProfileString(section, "NumberFormatter_PositiveSign", PositiveSign);
        }
    }

    /// <summary>Edits a NumberFormatter: digits before/after the point, sign, with a live example.</summary>
    public class NumberFormatterControl : UserControl
    {
        /// <summary>
        /// The ranges 1..15 and 0..15 cap what the user can set; Show clamps stored values into
        /// them.
        /// </summary>
        private readonly NumericUpDown udBefore = new NumericUpDown { Minimum = 1, Maximum = 15, Width = 50 };
        private readonly NumericUpDown udAfter = new NumericUpDown { Minimum = 0, Maximum = 15, Width = 50 };
        private readonly CheckBox cbSign = new CheckBox { Text = "+", AutoSize = true };
        private readonly Label example = new Label { AutoSize = true };
        private NumberFormatter formatter = new NumberFormatter(1, 2, string.Empty);
        /// <summary>
        /// Set while Show fills the inputs so their change events do not run Take with half-updated
        /// values.
        /// </summary>
        private bool loading;

        public NumberFormatterControl()
        {
            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true };
            flow.Controls.AddRange(new Control[] { udBefore, udAfter, cbSign, example });
            Controls.Add(flow);
            Height = 30;
            // Each input change writes all three settings into the formatter at once.
            EventHandler changed = (s, e) => { if (!loading) Take(); };
            udBefore.ValueChanged += changed;
            udAfter.ValueChanged += changed;
            cbSign.CheckedChanged += changed;
            Show(formatter);
        }

        /// <summary>The edited formatter; null disables the control.</summary>
        public NumberFormatter Formatter
        {
            get => formatter;
            set
            {
                // Take edits this same object in place, so changes reach whoever holds it without
                // a separate apply. A null value disables the control and leaves the last values
                // shown.
                formatter = value;
                Enabled = value != null;
                if (value != null) Show(value);
            }
        }

        public void SetExampleFont(Font font) => example.Font = font;

        void Show(NumberFormatter f)
        {
            loading = true;
            // NumericUpDown rejects values outside its range, so stored counts are clamped: 20
            // digits before the point shows as 15, while the formatter keeps 20 until the user
            // edits.
            udBefore.Value = Math.Max(udBefore.Minimum, Math.Min(udBefore.Maximum, f.NrBeforePoint));
            udAfter.Value = Math.Max(udAfter.Minimum, Math.Min(udAfter.Maximum, f.NrAfterPoint));
            // Any sign other than exactly "+" shows unchecked.
            cbSign.Checked = f.PositiveSign == "+";
            // The sample 12.345 with 2 before, 3 after and the sign shows "+12.345".
            example.Text = f.Format(12.345);
            loading = false;
        }

        void Take()
        {
            // Nothing is written while a null formatter has disabled the control.
            if (formatter == null) return;
            formatter.NrBeforePoint = (int)udBefore.Value;
            formatter.NrAfterPoint = (int)udAfter.Value;
            formatter.PositiveSign = cbSign.Checked ? "+" : string.Empty;
            example.Text = formatter.Format(12.345);
        }
    }

    /// <summary>
    /// Selects one of the built-in colour scales of ColorList.
    /// </summary>
    public enum CLDefaultType
    {
        Default,
        Rainbow,
        Gray,
        Thermal,
        BlueRed
    }

    /// <summary>
    /// A colour scale: colours (ARGB) at positions from 0 to 1 (evenly spread unless UsePositions).
    /// GetColor picks the colour for a fraction, blending neighbours when UseIntermediateColors.
    /// </summary>
    public class ColorList
    {
        public ColorList() : this(CLDefaultType.Default) { }

        public ColorList(CLDefaultType type)
        {
            // Preset colours are spread evenly: the five default colours sit at 0, 0.25, 0.5, 0.75
            // and 1. Blending is on; UsePositions stays false.
            foreach (Color c in DefaultColors(type)) Colors.Add(c.ToArgb());
            for (int i = 0; i < Colors.Count; i++) Positions.Add(Colors.Count > 1 ? (float)i / (Colors.Count - 1) : 0f);
            UseIntermediateColors = true;
        }

        public List<int> Colors { get; set; } = new List<int>();
        public List<float> Positions { get; set; } = new List<float>();
        public bool UseIntermediateColors { get; set; }
        public bool UsePositions { get; set; }

        static Color[] DefaultColors(CLDefaultType type)
        {
            switch (type)
            {
                case CLDefaultType.Rainbow: return new[] { Color.Magenta, Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Red };
                case CLDefaultType.Gray: return new[] { Color.Black, Color.White };
                case CLDefaultType.Thermal: return new[] { Color.Black, Color.DarkRed, Color.Red, Color.Orange, Color.Yellow, Color.White };
                case CLDefaultType.BlueRed: return new[] { Color.Blue, Color.White, Color.Red };
                default: return new[] { Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Red };
            }
        }

        public static string GetName(CLDefaultType type) => type.ToString();

        /// <summary>
        /// Stored positions count only with UsePositions and only for the indices they cover.
        /// Otherwise colour i of n sits at i / (n - 1), and a single colour sits at 0.
        /// </summary>
        double Position(int i) => UsePositions && i < Positions.Count ? Positions[i] : (Colors.Count > 1 ? (double)i / (Colors.Count - 1) : 0.0);

        /// <summary>The ARGB colour at fraction (0..1).</summary>
        public int GetColor(double fraction)
        {
            // An empty scale yields black; NaN and fractions at or below the first position yield
            // the first colour.
            if (Colors.Count == 0) return Color.Black.ToArgb();
            if (double.IsNaN(fraction) || fraction <= Position(0)) return Colors[0];
            // Finds the first colour whose position reaches the fraction; fractions past the last
            // position fall through to the last colour.
            for (int i = 1; i < Colors.Count; i++)
            {
                double p = Position(i);
                if (fraction > p) continue;
                // Without blending the scale is stepped: the colour below the matched position
                // holds up to it.
                if (!UseIntermediateColors) return Colors[i - 1];
                double p0 = Position(i - 1);
                // Equal neighbouring positions give t = 1, the upper colour.
                double t = p > p0 ? (fraction - p0) / (p - p0) : 1.0;
                Color a = Color.FromArgb(Colors[i - 1]), b = Color.FromArgb(Colors[i]);
                // Blends each channel linearly, truncating. With the default scale and 0.6, the
                // match is at 0.75, and t = (0.6 - 0.5) / 0.25 = 0.4 between lime and yellow gives
                // R 102, G 255, B 0.
                return Color.FromArgb((int)(a.A + (b.A - a.A) * t), (int)(a.R + (b.R - a.R) * t), (int)(a.G + (b.G - a.G) * t), (int)(a.B + (b.B - a.B) * t)).ToArgb();
            }
            return Colors[Colors.Count - 1];
        }

        public Color GetColorAsColor(double fraction) => Color.FromArgb(GetColor(fraction));

        /// <summary>Colours as hex ARGB and positions as invariant numbers, each ';'-separated.</summary>
        public void SaveToStrings(out string colors, out string positions)
        {
            var c = new StringBuilder();
            var p = new StringBuilder();
            for (int i = 0; i < Colors.Count; i++)
            {
                if (i > 0) { c.Append(';'); p.Append(';'); }
                // Colours are written as eight hex digits, e.g. opaque blue as FF0000FF. Positions
                // are the effective ones times 100 in round-trip form, so 0.25 is written 25.
                c.Append(Colors[i].ToString("X8"));
                p.Append((Position(i) * 100.0).ToString("R", CultureInfo.InvariantCulture));
            }
            colors = c.ToString();
            positions = p.ToString();
        }

        /// <summary>Reads SaveToStrings' form; positions run from min to max.</summary>
        public void LoadFromStrings(string colors, string positions, double min, double max)
        {
            var cl = new List<int>();
            var pl = new List<float>();
            // The split drops empty entries, so ";;" counts as no entries.
            string[] cs = (colors ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            string[] ps = (positions ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < cs.Length; i++)
            {
                // Eight hex digits parse to the same int SaveToStrings wrote, negative ones
                // included. An unparsable colour is skipped but keeps its index, so later
                // positions stay paired with their colours.
                if (!int.TryParse(cs[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int c)) continue;
                cl.Add(c);
                // A missing or unparsable position is spread evenly between min and max: three
                // colours with min 0 and max 100 give 50 for the second.
                double p = i < ps.Length && double.TryParse(ps[i], NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : min + (max - min) * i / Math.Max(1, cs.Length - 1);
                // Positions are scaled into 0..1, so min 0 and max 100 turn SaveToStrings' 25 back
                // into 0.25; max not above min makes every position 0.
                pl.Add(max > min ? (float)((p - min) / (max - min)) : 0f);
            }
            // If no colour parsed, the current scale stays. UseIntermediateColors and UsePositions
            // are not changed here.
            if (cl.Count == 0) return;
            Colors = cl;
            Positions = pl;
        }

        public ColorList Clone()
        {
            // MemberwiseClone copies the flags; the lists are copied so that editing the clone
            // leaves this one intact.
            var c = (ColorList)MemberwiseClone();
            c.Colors = new List<int>(Colors);
            c.Positions = new List<float>(Positions);
            return c;
        }

        public override bool Equals(object obj)
        {
            // Compares effective positions, so with UsePositions off, two scales with the same
            // colours are equal whatever their stored Positions hold.
            if (!(obj is ColorList o) || o.UseIntermediateColors != UseIntermediateColors || o.UsePositions != UsePositions || o.Colors.Count != Colors.Count)
                return false;
            for (int i = 0; i < Colors.Count; i++)
                if (o.Colors[i] != Colors[i] || o.Position(i) != Position(i)) return false;
            return true;
        }

        /// <summary>
        /// Equal scales share their first colour and count, so the hash agrees with Equals.
        /// </summary>
        public override int GetHashCode() => Colors.Count == 0 ? 0 : Colors[0] ^ Colors.Count;
    }

    /// <summary>A grid combo of colours: an item per colour of Colors, valued by its index and drawn as a swatch with its name.</summary>
    public class RepositoryItemColorComboEdit : RepositoryItemImageComboBox
    {
        private Color[] colors = new Color[0];

        public Color[] Colors
        {
            get => colors;
            set
            {
                // A null array becomes empty; each set rebuilds the items and swatch images from
                // scratch.
                colors = value ?? new Color[0];
                Items.Clear();
                var swatches = new DevExpress.Utils.ImageCollection();
                for (int i = 0; i < colors.Length; i++)
                {
                    var swatch = new Bitmap(16, 12);
                    // A 16 by 12 swatch with a one-pixel black border; the 15 by 11 rectangle
                    // keeps its right and bottom edges inside the bitmap.
                    using (Graphics g = Graphics.FromImage(swatch)) { g.Clear(colors[i]); g.DrawRectangle(Pens.Black, 0, 0, 15, 11); }
                    swatches.Images.Add(swatch);
                    // Both the value and the image index are the colour's array index, so the edit
                    // value is an int, not a Color. The text is the HTML form of the colour.
                    Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(ColorTranslator.ToHtml(colors[i]), i, i));
                }
                SmallImages = swatches;
            }
        }
    }

    /// <summary>A grid button edit holding a Color; its button opens the colour dialog.</summary>
    public class RepositoryItemButtonColorPickEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemButtonColorPickEdit()
        {
            // The text cannot be typed; the value changes only through the dialog.
            TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            ButtonClick += (s, e) =>
            {
                if (!(s is DevExpress.XtraEditors.BaseEdit edit)) return;
                ColorDialog dlg = StandardColorDialog.GetInstance();
                // A non-Color value opens the dialog at black; Cancel leaves the value unchanged.
                dlg.Color = edit.EditValue is Color c ? c : Color.Black;
                if (dlg.ShowDialog(edit.FindForm()) == DialogResult.OK)
                    edit.EditValue = dlg.Color;
            };
        }

        public override string GetDisplayText(DevExpress.Utils.FormatInfo format, object editValue)
            => editValue is Color c ? (c.IsNamedColor ? c.Name : "#" + c.ToArgb().ToString("X8")) : base.GetDisplayText(format, editValue);
    }

    /// <summary>
    /// The image shown under the mouse while dragging (ImageList_Drag* of comctl32). ShowImage hides
    /// it while the target repaints.
    /// </summary>
    public class DragImage : IDisposable
    {
        [DllImport("comctl32.dll")] static extern bool ImageList_BeginDrag(IntPtr himl, int index, int dx, int dy);
        [DllImport("comctl32.dll")] static extern void ImageList_EndDrag();
        [DllImport("comctl32.dll")] static extern bool ImageList_DragShowNolock(bool show);
        [DllImport("comctl32.dll")] static extern bool ImageList_DragEnter(IntPtr hwndLock, int x, int y);

        /// <summary>
        /// Non-null exactly while a drag image is begun; End disposes it.
        /// </summary>
        private ImageList imageList;
        private readonly Color transparent;
        private readonly Point hotspot;

        public DragImage(Image image, Color transparent) : this(image, transparent, Point.Empty) { }

        public DragImage(Image image, Color transparent, Point hotspot)
        {
            this.transparent = transparent;
            this.hotspot = hotspot;
            SetNewImage(image);
        }

        public Image CurrentImage { get; private set; }

        public void SetNewImage(Image image)
        {
            // Any running drag image ends first, so only one is shown; a null image leaves none.
            CurrentImage = image;
            bool visible = imageList != null;
            End();
            if (image == null) return;
            // Sides above 256 pixels are capped; pixels of the transparent colour are not drawn.
            imageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(Math.Min(256, image.Width), Math.Min(256, image.Height)), TransparentColor = transparent };
            imageList.Images.Add(image);
            try
            {
                // The hotspot is negated, so CreateDragImage's (-3, -3) passes 3 and 3.
                // Cursor.Position is in screen coordinates, matching the zero lock window.
                if (ImageList_BeginDrag(imageList.Handle, 0, -hotspot.X, -hotspot.Y))
                    ImageList_DragEnter(IntPtr.Zero, Cursor.Position.X, Cursor.Position.Y);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException) { }
        }

        public static void ShowImage(bool show)
        {
            // Hiding the image around a target's repaint keeps it out of the painted pixels; a
            // missing comctl32 call is ignored.
            try { ImageList_DragShowNolock(show); }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException) { }
        }

        /// <summary>An image of the channel's icon and display name.</summary>
        public static DragImage CreateDragImage(IChannelIdParser parser, string id)
        {
            // The text falls back from the display name to the raw id, then to empty.
            string text = parser?.GetDisplayName(id) ?? id ?? string.Empty;
            Image icon = parser?.GetImage(id);
            Font font = SystemFonts.DefaultFont;
            Size sz = TextRenderer.MeasureText(text, font);
            var bmp = new Bitmap(sz.Width + 20, Math.Max(16, sz.Height));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // Magenta fills the background and is later given as the transparent colour, so
                // only the icon and text show.
                g.Clear(Color.Magenta);
                // The icon is drawn 16 by 16 and centred vertically; the text starts at x 18, in a
                // bitmap 20 pixels wider than the text.
                if (icon != null) g.DrawImage(icon, 0, (bmp.Height - 16) / 2, 16, 16);
                TextRenderer.DrawText(g, text, font, new Point(18, 0), Color.Black);
            }
            return new DragImage(bmp, Color.Magenta, new Point(-3, -3));
        }

        void End()
        {
            // Ending without a begun image does nothing, so End and Dispose may be called
            // repeatedly.
            if (imageList == null) return;
            try { ImageList_EndDrag(); }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException) { }
            imageList.Dispose();
            imageList = null;
        }

        public void Dispose() => End();
    }
}
