using System;

namespace qualelia.Plugins
{
    /// <summary>
    /// A property of a row of a signal list was changed: the name of the property. The channel grids raise
    /// their cell changes as iomcd, which is this under its obfuscated name.
    /// </summary>
    public abstract class PropertyEventArgs : EventArgs
    {
        /// <summary>The name of the changed property (the grid column's field name).</summary>
        public abstract string Property { get; }
    }
}
