/*
 * Holds one labelled reading with its latest value and a running minimum and maximum, which Update
 * widens and ResetMinMax clears.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
namespace lorderel
{
    internal class MinMaxValue
    {
        public bool HasValue;
        public int Id;
        public string Name;
        public float Value;
        public float Min;
        public float Max;
        public MinMaxValue(int id, string name)
        {
            HasValue = false;
            Id = id;
            Name = name;
            Value = float.MinValue;
            // Min starts at the largest float and Max at the smallest, so the first Update sets
            // both to that reading. For example, Update(3.5f) gives Min=Max=3.5.
            Min = float.MaxValue;
            Max = float.MinValue;
        }

        public MinMaxValue(int id, float val, string name)
        {
            HasValue = true;
            Id = id;
            Name = name;
            Value = val;
            Min = val;
            Max = val;
        }

        public void Update(float val)
        {
            Value = val;
            if ((double)val < (double)Min)
                Min = val;
            if ((double)val <= (double)Max)
                return;
            Max = val;
        }

        public void ResetMinMax()
        {
            // Value is kept, and the range starts again from the next Update.
            Min = float.MaxValue;
            Max = float.MinValue;
        }
    }
}
