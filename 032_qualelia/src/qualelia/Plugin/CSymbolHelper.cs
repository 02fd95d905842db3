namespace qualelia.Plugin
{
    public static class CSymbolHelper
    {
        /// <summary>Whether a node or type of that kind is one the request's communication variable may be: a global variable.</summary>
        public static bool IsResourceOrGlobal(int kind)
        {
            return kind == CCodesysNodeData.TYPE_KIND_GLOBAL;
        }
    }
}
