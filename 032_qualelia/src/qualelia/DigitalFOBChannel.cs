using System;
using System.Globalization;

namespace qualelia
{
    /// <summary>A digital channel of a FOB link copy: its last value; empty without one.</summary>
    public class DigitalFOBChannel
    {
        public object Value;

        public string CurrentValue => Value == null ? string.Empty : Convert.ToString(Value, CultureInfo.CurrentCulture);
    }
}
