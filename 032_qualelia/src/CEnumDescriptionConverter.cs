/// <summary>The text of an enum value by its [Description] (its name when it has none), as the capture part's description converter gives it.</summary>
internal static class CEnumDescriptionConverter
{
    public static string GetEnumDescription(System.Enum value)
    {
        if (value == null)
            return "";
        return new qualelia.Capture.EnumDescriptionConverter(value.GetType()).ConvertToString(value);
    }
}
