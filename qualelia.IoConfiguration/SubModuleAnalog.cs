namespace qualelia.IoConfiguration
{
    /// <summary>
    /// An analog sub-module of a PQU unit that takes a flicker input (the computing module iocavn and the
    /// flicker module iocawp): how it takes the voltages (FlickerInput). A changed input alters the module
    /// (UpdateFlickerInput).
    /// </summary>
    public class SubModuleAnalog : iocawm
    {
        public iocavm FlickerInput { get; set; } = new iocavm();

        /// <summary>The flicker input changed: the module is recomputed.</summary>
        public void UpdateFlickerInput()
        {
            ioceh();
        }
    }
}

public partial class iocalv
{
    /// <summary>The readable module pages' name of ioca(): the module has no active signal (its grids then show the inactive ones too).</summary>
    public bool IsTypeZeroOnly()
    {
        return ioca();
    }
}
