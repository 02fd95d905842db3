namespace qualelia.Client
{
    /// <summary>Texts of the SIMOLINK upload dialog: its status prefix and the messages of its input checks.</summary>
    internal static class R
    {
        public static string strStatus => "Status";

        public static string InvalidRange(int min, int max) => string.Format("Enter a whole number from {0} to {1}.", min, max);

        public static string InvalidIntegerNumber() => "Enter a whole number.";
    }
}
