// Stand-in for small DevExpress.Utils types: format settings, key shortcuts, super tooltips, mouse arguments; own code written from the callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>How a value is turned into display text.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FormatInfo
    {
        FormatType formatType;
        string formatString = "";
        public event EventHandler Changed;
        void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        public FormatType FormatType { get => formatType; set { formatType = value; OnChanged(); } }
        public string FormatString { get => formatString; set { formatString = value ?? ""; OnChanged(); } }
        public IFormatProvider Format { get; set; }

        public void Assign(FormatInfo info)
        {
            if (info == null) return;
            formatType = info.formatType; formatString = info.formatString; Format = info.Format;
            OnChanged();
        }
        public void Reset() { formatType = FormatType.None; formatString = ""; Format = null; OnChanged(); }

        public virtual string GetDisplayText(object value)
        {
            if (value == null || value is DBNull) return string.Empty;
            if (formatType != FormatType.None && formatString.Length > 0)
            {
                var provider = Format ?? CultureInfo.CurrentCulture;
                try
                {
                    if (formatString.Contains("{")) return string.Format(provider, formatString, value);
                    if (value is IFormattable f) return f.ToString(formatString, provider);
                }
                catch (FormatException) { }
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
        public override string ToString() => formatString;
    }

    [Serializable]
    public struct KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
        public bool IsExist => Key != Keys.None;
        public override string ToString() => IsExist ? new KeysConverter().ConvertToString(Key) : string.Empty;
    }

    [Serializable]
    public class ToolTipItem
    {
        public string Text { get; set; } = "";
    }
    [Serializable] public class ToolTipTitleItem : ToolTipItem { }

    /// <summary>A tooltip made of a title and text items.</summary>
    [Serializable]
    public class SuperToolTip
    {
        public List<ToolTipItem> Items { get; } = new List<ToolTipItem>();
        public string Title => Items.Find(i => i is ToolTipTitleItem)?.Text ?? "";
        public string Text => string.Join(Environment.NewLine, Items.FindAll(i => !(i is ToolTipTitleItem)).ConvertAll(i => i.Text));
        public override string ToString() => Text;
    }

    /// <summary>Mouse arguments that a handler can mark as handled.</summary>
    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
        public bool Handled { get; set; }
        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e)
            => e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
    }
}
