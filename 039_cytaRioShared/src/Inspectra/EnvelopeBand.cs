/*
 * Holds one envelope band: lower, upper, average and standard deviation values, plus two text
 * fields and a BeginEnd flag fixed at construction. Clone copies every field, and
 * EqualsNotOverride compares them all, with doubles compared exactly.
 */
namespace cytaRio.Shared.Inspectra
{
    public class EnvelopeBand
    {
        public double LowerValue;
        public double UpperValue;
        public double AverageValue;
        public double StdValue;
        public string CenterOrBegin = "";
        public string DeltaOrEnd = "";
        public bool BeginEnd = false;

        public EnvelopeBand(bool bBeginEnd)
        {
            BeginEnd = bBeginEnd;
        }

        public EnvelopeBand Clone()
        {
            // BeginEnd is passed through the constructor, and the other fields are copied one by
            // one.
            var ret = new EnvelopeBand(BeginEnd);
            ret.CenterOrBegin = CenterOrBegin;
            ret.DeltaOrEnd = DeltaOrEnd;
            ret.LowerValue = LowerValue;
            ret.UpperValue = UpperValue;
            ret.AverageValue = AverageValue;
            ret.StdValue = StdValue;
            return ret;
        }

        public bool EqualsNotOverride(EnvelopeBand other)
        {
            if (CenterOrBegin != other.CenterOrBegin) return false;
            if (DeltaOrEnd != other.DeltaOrEnd) return false;
            if (BeginEnd != other.BeginEnd) return false;
            if (LowerValue != other.LowerValue) return false;
            if (UpperValue != other.UpperValue) return false;
            if (AverageValue != other.AverageValue) return false;
            if (StdValue != other.StdValue) return false;
            return true;
        }
    }
}
