namespace qualelia.IoConfiguration
{
    /// <summary>Rogowski coil at the current inputs of a WAGO power measurement terminal (NoRogowski: current transformers or shunt).</summary>
    public enum PMMRogowskiType
    {
        NoRogowski,
        Rogowski_500As,
        Rogowski_2kAs,
        MicamRogowski,
        CsxRogowski,
        BhyRogowski,
        UserDefinedRogowski,
    }
}
