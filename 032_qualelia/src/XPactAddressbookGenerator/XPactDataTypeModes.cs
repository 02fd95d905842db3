namespace XPactAddressbookGenerator
{
    /// <summary>
    /// The X-Pact online symbol browser's name for the mode that asks for no data type (Auto), as a static
    /// extension, leaving the DataTypeMode enum (and how Mono prints its values) as it was.
    /// </summary>
    internal static class XPactDataTypeModes
    {
        extension(qualelia.Client.IoManager.DataTypeMode)
        {
            public static qualelia.Client.IoManager.DataTypeMode Unknown => qualelia.Client.IoManager.DataTypeMode.Auto;
        }
    }
}
