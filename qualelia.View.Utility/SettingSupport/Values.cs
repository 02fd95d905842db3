/*
 * Wraps a single string as a settings object so that a path or channel id can sit in a settings
 * tree. Each class turns null into an empty string and exposes the text as one visited value named
 * "Value".
 */
namespace qualelia.View.Utility.SettingSupport
{
    /// <summary>A file or folder path held as a settings value.</summary>
    public class Path : Settings
    {
        private string value;

        public Path() : this(string.Empty) { }

        public Path(string value)
        {
            this.value = value ?? string.Empty;
        }

        public string Value { get => value; set => this.value = value ?? string.Empty; }

        /// <summary>
        /// Visited by ref, so load visitors assign the field directly rather than through the
        /// setter.
        /// </summary>
        public override void VisitAll(Visitor visitor) => visitor.Visit("Value", ref value);

        public Path Clone() => new Path(value);

        public override string ToString() => value;
    }

    /// <summary>A channel (signal) id held as a settings value.</summary>
    public class ChannelId : Settings
    {
        private string value;

        public ChannelId() : this(string.Empty) { }

        public ChannelId(string value)
        {
            this.value = value ?? string.Empty;
        }

        public string Value { get => value; set => this.value = value ?? string.Empty; }

        public override void VisitAll(Visitor visitor) => visitor.Visit("Value", ref value);

        public ChannelId Clone() => new ChannelId(value);

        /// <summary>
        /// String == compares ordinally, so "A" and "a" are different ids; GetHashCode uses the
        /// same string, so equal ids hash alike.
        /// </summary>
        public override bool Equals(object obj) => obj is ChannelId o && o.value == value;

        public override int GetHashCode() => value.GetHashCode();

        public override string ToString() => value;
    }
}
