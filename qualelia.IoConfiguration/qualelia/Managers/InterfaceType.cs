namespace qualelia.Managers
{
    /// <summary>
    /// How a FOB PlusControl board is attached (its page's interrupt mode box: the first and the third mode); the
    /// values are those of the board's interrupt mode (iocaha), which CModuleFobPlusControl converts.
    /// </summary>
    public enum InterfaceType
    {
        PCIE = 1,
        FMC = 3,
    }
}
