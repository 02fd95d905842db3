namespace qualelia.Client.IoManager.TextCreator
{
    /// <summary>
    /// A text creator module (ModuleType.TextCreator): a module whose values the server puts together into a text,
    /// which it reports as the module's text channel value; the I/O manager's text creator page shows it.
    /// </summary>
    public class TextCreatorConfigData : iocalv
    {
    }
}
