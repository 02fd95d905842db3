/// <summary>When the symbol picker of a module page is closed.</summary>
internal class SymbolPickerSettings
{
    public static SymbolPickerSettings Instance { get; } = new SymbolPickerSettings();

    /// <summary>
    /// True when the page is shown for the first time since the workspace's variables changed: the picker's symbols
    /// may be stale, so it is closed; otherwise it stays open for the next module.
    /// </summary>
    public bool CloseOnActivation(bool firstActivation) => firstActivation;
}
