namespace IoUpload
{
    /// <summary>One channel row of the SIMOLINK upload: whether it is used, its address (0..200), its channel type (0..7), step and range.</summary>
    public class UserConfig
    {
        public bool Enabled { get; set; }
        public int Address { get; set; }
        public int Channel { get; set; }
        public int Step { get; set; }
        public int Minimum { get; set; }
        public int Maximum { get; set; }
    }
}
