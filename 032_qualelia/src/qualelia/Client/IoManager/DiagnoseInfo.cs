namespace qualelia.Client.IoManager
{
    /// <summary>A status value of an I/O module as its status grid shows it: the value read (NaN: none yet) and its data type.</summary>
    public class DiagnoseInfo
    {
        public double CurrentValue { get; set; } = double.NaN;
        public qualelia.DataType DataType { get; set; }
    }
}
