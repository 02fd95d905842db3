namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A signal of a module's link as a PADU page's grid shows it: the configured signal's
    /// number, name, unit, state and comments, edited in place; Hidden keeps it out of the grids.
    /// </summary>
    public class GSignalConfiguration : ChannelElement
    {
        public GSignalConfiguration(iocbao signal)
        {
            Signal = signal;
            Id = signal.Id;
        }

        /// <summary>The configured signal.</summary>
        public iocbao Signal { get; }

        public string Name { get { return Signal.Name; } set { Signal.Name = value; } }
        public string NameWithoutPrefix { get { return Signal.Name; } set { Signal.Name = value; } }
        public string Unit { get { return Signal.Unit; } set { Signal.Unit = value; } }
        public bool Active { get { return Signal.Active; } set { Signal.Active = value; } }
        public string Comment1 { get { return Signal.Comment1; } set { Signal.Comment1 = value; } }
        public string Comment2 { get { return Signal.Comment2; } set { Signal.Comment2 = value; } }

        public override string ToString()
        {
            return Name;
        }
    }
}
