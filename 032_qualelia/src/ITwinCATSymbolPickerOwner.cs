using System.Collections.Generic;
using qualelia;

/// <summary>Owner of the TwinCAT symbol picker: takes the picked symbols, runs the picker's update command on its connection.</summary>
internal interface ITwinCATSymbolPickerOwner
{
    void PasteSymbols(List<TwinCATSymbol> symbols);
    void ResetDiagInfo(DiagCommandType command, IQualeliaCallback callback);
}
