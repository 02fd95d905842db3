// Stand-in for DevExpress.XtraEditors.Mask: the input mask settings of a text editor; own code written
// from the callers in this tree (numeric masks filter keys, regular-expression masks check the text).
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom }
    public enum AutoCompleteType { Default, None, Strong, Optimistic }

    public class MaskProperties
    {
        MaskType maskType;
        string editMask = string.Empty;
        public event EventHandler Changed;
        void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        public MaskType MaskType { get => maskType; set { maskType = value; OnChanged(); } }
        public string EditMask { get => editMask; set { editMask = value ?? string.Empty; OnChanged(); } }
        public bool ShowPlaceHolders { get; set; } = true;
        public bool SaveLiteral { get; set; } = true;
        public bool IgnoreMaskBlank { get; set; } = true;
        public bool UseMaskAsDisplayFormat { get; set; }
        public bool BeepOnError { get; set; }
        public char PlaceHolder { get; set; } = '_';
        public AutoCompleteType AutoComplete { get; set; }
        public CultureInfo Culture { get; set; }

        public bool IsNumeric => maskType == MaskType.Numeric;

        public void Assign(MaskProperties m)
        {
            maskType = m.maskType; editMask = m.editMask; ShowPlaceHolders = m.ShowPlaceHolders; SaveLiteral = m.SaveLiteral;
            IgnoreMaskBlank = m.IgnoreMaskBlank; UseMaskAsDisplayFormat = m.UseMaskAsDisplayFormat; BeepOnError = m.BeepOnError;
            PlaceHolder = m.PlaceHolder; AutoComplete = m.AutoComplete; Culture = m.Culture;
            OnChanged();
        }

        public string FormatNumber(IFormattable value)
        {
            try { return value.ToString(string.IsNullOrEmpty(editMask) ? "G" : editMask, Culture ?? CultureInfo.CurrentCulture); }
            catch (FormatException) { return value.ToString(null, Culture ?? CultureInfo.CurrentCulture); }
        }

        /// <summary>Whether a typed character may enter the text (a numeric mask takes digits, sign, separators).</summary>
        public bool IsCharAllowed(char c)
        {
            // Every key passes here unless the mask is numeric. Regular-expression and date masks
            // are tested only on the whole text, through IsMatch. DevExpress editors instead
            // refuse, as it is typed, each character that cannot continue a valid value for such
            // masks.
            if (char.IsControl(c) || maskType != MaskType.Numeric) return true;
            NumberFormatInfo nf = (Culture ?? CultureInfo.CurrentCulture).NumberFormat;
            return char.IsDigit(c) || nf.NegativeSign.IndexOf(c) >= 0 || nf.NumberDecimalSeparator.IndexOf(c) >= 0
                || nf.NumberGroupSeparator.IndexOf(c) >= 0 || c == 'e' || c == 'E' || c == '+';
        }

        /// <summary>Whether the whole text fits the mask (empty text fits when IgnoreMaskBlank).</summary>
        public bool IsMatch(string text)
        {
            if (string.IsNullOrEmpty(text)) return IgnoreMaskBlank || maskType == MaskType.None;
            switch (maskType)
            {
                case MaskType.RegEx:
                case MaskType.Regular:
                    try { return Regex.IsMatch(text, "^(?:" + editMask + ")$"); } catch (ArgumentException) { return true; }
                case MaskType.Numeric:
                    return decimal.TryParse(text, NumberStyles.Any, Culture ?? CultureInfo.CurrentCulture, out _)
                        || double.TryParse(text, NumberStyles.Any, Culture ?? CultureInfo.CurrentCulture, out _);
                case MaskType.DateTime:
                case MaskType.DateTimeAdvancingCaret:
                    return DateTime.TryParse(text, Culture ?? CultureInfo.CurrentCulture, DateTimeStyles.None, out _);
                default: return true;
            }
        }
    }
}
