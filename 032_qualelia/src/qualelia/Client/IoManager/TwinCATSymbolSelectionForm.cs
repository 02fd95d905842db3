namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The symbol dialog of a TwinCAT symbol cell (TwinCATSymbolGridEditor): the TwinCAT symbol picker as a dialog (OK takes
    /// the symbol shown, Symbol). The picker names a variable by its full path in the address book and selects one
    /// variable at a time in a dialog, so UseFullNames and MultiSelect only record what the cell asked for.
    /// </summary>
    internal class TwinCATSymbolSelectionForm : TwinCATSymbolPicker
    {
        public TwinCATSymbolSelectionForm(ITwinCATSymbolPickerOwner owner) : base(owner)
        {
            InsertMode = false;
        }

        public bool UseFullNames { get; set; } = true;
        public bool MultiSelect { get; set; }
    }
}
