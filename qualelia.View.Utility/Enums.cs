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

        public override string ToString() => Name;
        public override bool Equals(object obj) => obj is EnumWithName o && Equals(o.Value, Value);
        public override int GetHashCode() => Value?.GetHashCode() ?? 0;
    }
}
