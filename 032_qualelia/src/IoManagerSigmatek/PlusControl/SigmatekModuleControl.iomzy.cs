// The Sigmatek module page's symbol editor form iomzx is the PlusControl symbol browser; its calls use
// the browser's readable names (SetDevice, DialogMode, DataType, Filter, UseComment, ReloadSymbols).
global using iomzx = qualelia.Client.IoManager.PlusControlSymbolBrowser;

using qualelia.IoConfiguration;

namespace IoManagerSigmatek.PlusControl;

/// <summary>
/// The page as the owner of its symbol browser (iomzy): a picked symbol goes into the focused row of
/// the grid of its kind (AddSymbol), and the controller whose symbols are shown is the module's device.
/// </summary>
internal partial class SigmatekModuleControl : iomzy
{
    bool iomzy.ioql(ioczm symbol, bool useComment) => this.AddSymbol(symbol, useComment);

    ioczc iomzy.ioma => this.Device;
}
