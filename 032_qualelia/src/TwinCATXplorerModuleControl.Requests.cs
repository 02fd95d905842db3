/// <summary>The live values of a TwinCAT request module's signals (TwinCATRequestModuleControl, which derives from this page).</summary>
partial class TwinCATXplorerModuleControl
{
    protected readonly TwinCATRequestTable requestTable = new TwinCATRequestTable();
}
