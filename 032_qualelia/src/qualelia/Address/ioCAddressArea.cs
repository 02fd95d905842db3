namespace qualelia.Address
{
    /// <summary>
    /// The address area of a module's data a page asks for: Data is the module's data words, its analog
    /// signals (the X-Pact advanced data module page shows the input and output data of its module).
    /// </summary>
    public enum ioCAddressArea
    {
        Data = 0,
    }
}
