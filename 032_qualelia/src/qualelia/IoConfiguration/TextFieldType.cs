namespace qualelia.IoConfiguration
{
    /// <summary>What a field of a text creator holds: fixed text or the text of a signal.</summary>
    public enum TextFieldType
    {
        Text,
        Signal
    }
}
