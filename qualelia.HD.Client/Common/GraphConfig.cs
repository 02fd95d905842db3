using System;
using System.Globalization;
using System.Text;
using qualelia.View.GraphMan.Common;

namespace qualelia.HD.Common.GraphConfig
{
    /// <summary>
    /// The value axis of a trend graph stored with an event's trend signals (TrendSignal.YAxisConfig):
    /// scaling, tick layout and display. SaveToString writes "name=value;..." (invariant culture);
    /// LoadFromString takes such a text, missing or unknown values keep their defaults.
    /// </summary>
    public class AxisY
    {
        public ScientificMode Notation { get; set; }
        public ScaleModeEnum Scale { get; set; } = ScaleModeEnum.DynamicAutoIncrOnly;
        public double ManualMin { get; set; } = -10200.0;
        public double ManualMax { get; set; } = 10200.0;
        /// <summary>Manual ticks: the major ticks start at LayoutStart every LayoutMajorStep, LayoutMinorNr minor ticks between.</summary>
        public bool UseLayout { get; set; }
        public double LayoutStart { get; set; }
        public double LayoutMajorStep { get; set; } = 1.0;
        public int LayoutMinorNr { get; set; }
        public bool LayoutMinorLines { get; set; }
        public bool ShowUnit { get; set; } = true;
        public bool Flipped { get; set; }
        public bool Logarithmic { get; set; }

        public AxisY Clone() => (AxisY)MemberwiseClone();

        public string SaveToString()
        {
            var sb = new StringBuilder();
            foreach (var p in typeof(AxisY).GetProperties())
                sb.Append(p.Name).Append('=').Append(Convert.ToString(p.GetValue(this), CultureInfo.InvariantCulture)).Append(';');
            return sb.ToString();
        }

        public static AxisY LoadFromString(string text)
        {
            var axis = new AxisY();
            foreach (string part in (text ?? "").Split(';'))
            {
                int i = part.IndexOf('=');
                var p = i > 0 ? typeof(AxisY).GetProperty(part.Substring(0, i).Trim()) : null;
                if (p == null) continue;
                string v = part.Substring(i + 1).Trim();
                try
                {
                    p.SetValue(axis, p.PropertyType.IsEnum ? Enum.Parse(p.PropertyType, v, true)
                        : Convert.ChangeType(v, p.PropertyType, CultureInfo.InvariantCulture));
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
                {
                }
            }
            return axis;
        }

        public override string ToString() => SaveToString();
    }
}
