/*
 * Gives each supported value type one invariant text form for the xml visitors. ToText writes it,
 * and TryParse reads it back by target type, turning any parse error into false with a null value.
 * Bools become "1"/"0", colours eight hex ARGB digits, points and sizes "a;b", enums their number
 * and images base64 PNG. Other types fall back to IFormattable, IConvertible or their
 * TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.View.Utility.SettingSupport
{
    /// <summary>Converts visited values to and from invariant text.</summary>
    internal static class ValueText
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static string ToText(object value)
        {
            // Order matters: enums implement IFormattable and would otherwise be written by name,
            // and "R" keeps doubles and floats exact.
            switch (value)
            {
                case null: return string.Empty;
                case string s: return s;
                case bool b: return b ? "1" : "0";
                case double d: return d.ToString("R", Inv);
                case float f: return f.ToString("R", Inv);
                case Color c: return c.ToArgb().ToString("X8");
                case Font font: return new FontConverter().ConvertToInvariantString(font);
                case Point p: return p.X + ";" + p.Y;
                case Size sz: return sz.Width + ";" + sz.Height;
                case Enum e: return Convert.ToInt64(e).ToString(Inv);
                // The image is re-encoded as PNG whatever its original format.
                case Image img:
                    using (var ms = new MemoryStream())
                    {
                        img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        return Convert.ToBase64String(ms.ToArray());
                    }
                case IFormattable fm: return fm.ToString(null, Inv);
                default: return TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
            }
        }

        public static bool TryParse(string text, Type type, out object value)
        {
            value = null;
            try
            {
                // Enums are parsed only from numbers, matching ToText. An empty image text reads
                // back as null, the form ToText gives null. A string reads back as is, even when
                // empty.
                if (type == typeof(string)) value = text;
                else if (type == typeof(bool)) value = text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
                else if (type == typeof(Color)) value = Color.FromArgb(int.Parse(text, NumberStyles.HexNumber, Inv));
                else if (type == typeof(Point) || type == typeof(Size))
                {
                    // Fewer than two parts throws and so returns false; extra parts are ignored,
                    // so "3;4;5" gives (3, 4).
                    string[] p = text.Split(';');
                    int a = int.Parse(p[0], Inv), b = int.Parse(p[1], Inv);
                    value = type == typeof(Point) ? (object)new Point(a, b) : new Size(a, b);
                }
                else if (type.IsEnum) value = Enum.ToObject(type, long.Parse(text, Inv));
                else if (typeof(Image).IsAssignableFrom(type))
                    value = text.Length == 0 ? null : Image.FromStream(new MemoryStream(Convert.FromBase64String(text)));
                else if (type == typeof(Font)) value = new FontConverter().ConvertFromInvariantString(text);
                else if (type == typeof(Guid)) value = Guid.Parse(text);
                else if (typeof(IConvertible).IsAssignableFrom(type)) value = Convert.ChangeType(text, type, Inv);
                else value = TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
