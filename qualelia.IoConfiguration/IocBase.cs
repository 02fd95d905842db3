namespace qualelia.IoConfiguration
{
    /// <summary>
    /// Base of the objects of an I/O configuration tree: a name, its kind and the object that
    /// holds it (null for the root).
    /// </summary>
    public abstract class IocBase
    {
        public string Name { get; set; }

        public IocKind Kind { get; set; }

        /// <summary>The module type of the object (None for an object that is no module).</summary>
        public virtual ModuleType Type { get { return ModuleType.None; } }

        /// <summary>True once the object uses the 64-bit configuration format.</summary>
        public bool IsConfig64 { get; set; }

        public IocBase Container { get; set; }

        /// <summary>The nearest container that is a device, or null.</summary>
        public IoDevice ParentDevice
        {
            get
            {
                for (IocBase c = Container; c != null; c = c.Container)
                    if (c is IoDevice)
                        return (IoDevice)c;
                return null;
            }
        }
    }
}
