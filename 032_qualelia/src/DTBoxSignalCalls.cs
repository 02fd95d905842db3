/// <summary>
/// A DTBox request signal (iocck) addressed by a symbol the DTBox symbol browser picked (ioccz), as the DTBox request
/// module page fills its rows with the picked symbols (DTBoxReqModuleControl.iorg).
/// </summary>
internal static class DTBoxSignalCalls
{
    /// <summary>
    /// The symbol's full name (an array element with its index) addresses the signal; setName names the signal after
    /// it, useComment takes the symbol's comment as the signal's comment.
    /// </summary>
    public static void iodw(this iocck signal, ioccz symbol, bool setName, bool useComment)
    {
        signal.iodw(symbol.GetFullSymbolName(), setName, useComment);
        if (useComment)
            signal.Comment1 = symbol.iocaa ?? "";
    }
}
