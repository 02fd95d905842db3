namespace qualelia.IoConfiguration.Sinumerik
{
    /// <summary>A Sinumerik module of the configuration; its diagnose requests are addressed by Id, its module number.</summary>
    public partial class SinumerikModule : iocalv
    {
        public int Id
        {
            get { return ModuleNr; }
        }
    }
}
