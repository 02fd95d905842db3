using System;
using System.Globalization;

namespace qualelia
{
    /// <summary>An analog channel of a FOB link copy: its last value, shown as its type (CopyType) reads it.</summary>
    public class FOBLinkChannelCopy
    {
        public DataType CopyType = DataType.dtInteger;
        public object Value;

        /// <summary>The value as text: an integer for integer channels, a number with decimals for real ones; empty without a value.</summary>
        public string CurrentValue
        {
            get
            {
                if (Value == null)
                    return string.Empty;
                if (CopyType == DataType.dtFloat || CopyType == DataType.dtShortReal)
                    return Convert.ToSingle(Value, CultureInfo.InvariantCulture).ToString(CultureInfo.CurrentCulture);
                return Convert.ToInt64(Value, CultureInfo.InvariantCulture).ToString(CultureInfo.CurrentCulture);
            }
        }
    }
}
