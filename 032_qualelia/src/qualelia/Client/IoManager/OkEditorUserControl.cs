namespace qualelia.Client.IoManager
{
    /// <summary>The countdown of the SIMADYN D/TDC validation dialog: the I/O manager's Countdown, its seconds as Value.</summary>
    public class OkEditorUserControl : Countdown
    {
        public int Value
        {
            get { return ioma; }
            set { ioma = value; }
        }
    }
}
