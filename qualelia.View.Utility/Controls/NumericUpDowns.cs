using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace qualelia.View.Utility
{
    /// <summary>A NumericUpDown whose SetValue clamps the value into the allowed range instead of throwing.</summary>
    public class ExtendedNumericUpDown : NumericUpDown
    {
        public void SetValue(decimal value) => Value = Math.Min(Maximum, Math.Max(Minimum, value));

        public void SetValue(int value) => SetValue((decimal)value);

        public void SetValue(double value)
        {
            if (double.IsNaN(value)) return;
            SetValue(value >= (double)decimal.MaxValue ? Maximum : value <= (double)decimal.MinValue ? Minimum : (decimal)value);
        }
    }

    /// <summary>A NumericUpDown that takes typed text as its value at once, not only when focus leaves.</summary>
    public class ImmediateNumericUpDown : ExtendedNumericUpDown
    {
        bool typing;

        // Only typed text becomes the value, and the text is left as typed (formatted when the box is left).
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!UserEdit || !decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal v) || v < Minimum || v > Maximum)
                return;
            UserEdit = false;
            typing = true;
            Value = v;
            typing = false;
            UserEdit = true;
        }

        protected override void UpdateEditText()
        {
            if (!typing)
                base.UpdateEditText();
            // Mono leaves ChangingText set when the text already was the value's, and then takes the next typed key for its own
            ChangingText = false;
        }
    }

    /// <summary>A NumericUpDown that shows its value in a chosen notation (fixed, scientific, engineering, percentage, ...).</summary>
    public class FormattedNumericUpDown : ExtendedNumericUpDown
    {
        public enum NotationType
        {
            Auto,
            Fixed,
            Scientific,
            Engineering,
            General,
            Decimal,
            Percentage,
            Positional,
            Plaincount,
            Normal,
            Standard,
            Default,
            Automatic,
            /// <summary>Fixed with DecimalPlaces digits after the decimal separator.</summary>
            Comma,
            /// <summary>Fixed, followed by the unit "ms".</summary>
            MiliSecond
        }

        private NotationType notation = NotationType.Auto;

        [DefaultValue(NotationType.Auto)]
        public NotationType Notation
        {
            get => notation;
            set { notation = value; UpdateEditText(); }
        }

        protected override void UpdateEditText()
        {
            Text = Format((double)Value);
        }

        string Format(double v)
        {
            CultureInfo c = CultureInfo.CurrentCulture;
            switch (notation)
            {
                case NotationType.Scientific:
                    return v.ToString("E" + DecimalPlaces, c);
                case NotationType.Engineering:
                    if (v == 0) return v.ToString("F" + DecimalPlaces, c);
                    int exp = (int)Math.Floor(Math.Log10(Math.Abs(v)) / 3) * 3;
                    return (v / Math.Pow(10, exp)).ToString("F" + DecimalPlaces, c) + "E" + exp.ToString("+0;-0", c);
                case NotationType.Percentage:
                    return v.ToString("F" + DecimalPlaces, c) + " %";
                case NotationType.MiliSecond:
                    return v.ToString("F" + DecimalPlaces, c) + " ms";
                case NotationType.Plaincount:
                    return Math.Round(v).ToString("F0", c);
                case NotationType.Positional:
                case NotationType.Comma:
                case NotationType.Fixed:
                case NotationType.Decimal:
                case NotationType.Normal:
                case NotationType.Standard:
                    return v.ToString((ThousandsSeparator ? "N" : "F") + DecimalPlaces, c);
                default:
                    // automatic: fixed for moderate magnitudes, scientific for very small or large ones
                    double a = Math.Abs(v);
                    return a != 0 && (a >= 1e7 || a < 1e-4) ? v.ToString("E" + Math.Max(2, DecimalPlaces), c) : v.ToString("G" + Math.Max(7, DecimalPlaces + 1), c);
            }
        }

        protected override void ValidateEditText()
        {
            string s = Text.Replace("%", string.Empty).Replace("ms", string.Empty).Trim();
            if (double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out double d))
                SetValue(d);
            // Mono's Value getter validates again while UserEdit is set
            UserEdit = false;
            UpdateEditText();
        }
    }
}
