/// <summary>COM result codes of the OPC server calls: negative codes are failures.</summary>
internal static class HResult
{
    public const int S_OK = 0;
    public const int E_FAIL = unchecked((int)0x80004005);

    public static bool Succeeded(int hresult) => hresult >= 0;

    public static bool Failed(int hresult) => hresult < 0;
}
