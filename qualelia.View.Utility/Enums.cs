using System;

namespace qualelia.View.Utility
{
    /// <summary>Where text is shortened with an ellipsis; Path keeps the file name of a path visible.</summary>
    [Flags]
    public enum EllipsisFormat
    {
        None = 0,
        End = 1,
        Start = 2,
        Middle = 3,
        Path = 4,
        Word = 8
    }

    /// <summary>Display styles chosen in the client: docking look, window layout and screen size, and the data view modes.</summary>
    public enum DisplayStyle
    {
        None,
        Normal,
        Classic,
        VS2003,
        VS2005,
        MDI,
        TDI,
        ModifiedTDI,
        IfAvailable,
        For720Displays,
        For1kSmallDisplays,
        For1kDisplays,
        For2kSmallDisplays,
        For2kDisplays,
        For4kDisplays,
        Raw,
        Trending,
        PrePulse,
        PostPulse,
        PPM,
        Messages,
        GridChannelHistory
    }

    /// <summary>An enum value shown with a display name, e.g. as a combo box item.</summary>
    public class EnumWithName<T> : EnumWithName
    {
        public EnumWithName(T value, string name) : base(value, name)
        {
            Value = value;
        }

        public new T Value { get; }

        public override EnumWithName CloneWithOtherEnum(int value)
        {
            T other = (T)Enum.ToObject(typeof(T), value);
            return new EnumWithName<T>(other, other.ToString());
        }
    }

    /// <summary>The untyped view of an EnumWithName (e.g. a combo item whose enum type is not known).</summary>
    public class EnumWithName
    {
        public EnumWithName(object value, string name)
        {
            Value = value;
            Name = name;
        }

        public object Value { get; }
        public string Name { get; }

        public int ToInt() => Convert.ToInt32(Value);

        /// <summary>An item of the same enum type holding another value (e.g. a value pasted into a grid cell as a number).</summary>
        public virtual EnumWithName CloneWithOtherEnum(int value)
        {
            object other = Enum.ToObject(Value.GetType(), value);
            return new EnumWithName(other, other.ToString());
        }

        public override string ToString() => Name;
        public override bool Equals(object obj) => obj is EnumWithName o && Equals(o.Value, Value);
        public override int GetHashCode() => Value?.GetHashCode() ?? 0;
    }
}

namespace qualelia.View.Utility
{
    /// <summary>
    /// Display names of an enum's values from one localized string listing them in declaration order
    /// (one a line, or separated by ';' or '|'); a value without a name shows its identifier.
    /// </summary>
    public class EnumNameRetriever<T> where T : struct
    {
        private readonly T[] values = (T[])Enum.GetValues(typeof(T));
        private readonly string[] names;

        public EnumNameRetriever(string splitString)
        {
            names = (splitString ?? string.Empty).Split(new[] { '\r', '\n', ';', '|' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < names.Length; i++)
                names[i] = names[i].Trim();
        }

        public string GetName(T value)
        {
            int i = Array.IndexOf(values, value);
            return i >= 0 && i < names.Length ? names[i] : value.ToString();
        }

        public EnumWithName<T>[] GetEnumWithNames() => Array.ConvertAll(values, v => new EnumWithName<T>(v, GetName(v)));
    }
}
