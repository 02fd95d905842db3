namespace qualelia.IoManager
{
    /// <summary>
    /// The data types a symbol browser offers, as the pages of namespace qualelia.IoManager and below name them
    /// (the readable PVI page and its Symbol cell, the Simotion symbol dialog): every type, analog types, bits.
    /// The numbers are those of the I/O manager's qualelia.Client.IoManager.DataTypeMode, so a value converts
    /// to it by a cast.
    /// </summary>
    internal enum DataTypeMode
    {
        Auto = 0,
        Analog = 1,
        Digital = 2,
    }
}
