namespace qualelia.Client.IoManager.qualeliaNetE
{
    /// <summary>
    /// The texts of a qualeliaNetE connection's type number (QualeliaNetE_ConnDiag.Type) in the connection grids. No
    /// file names the kinds the numbers stand for, so the type is shown as its number and the direction is left empty.
    /// </summary>
    internal static class QualeliaNetEConnTypeText
    {
        public static string GetTypeName(uint type) => type.ToString();

        public static string GetDirectionName(uint type) => "";
    }
}
