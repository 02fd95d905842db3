namespace qualelia.Plugin
{
    /// <summary>
    /// The kinds of the symbol tree nodes, numbered as their images in the symbol image strip (CodesysSymbols.bmp,
    /// as the TwinCAT symbol browser numbers them): a global variable list and its variables show image 8, a chosen
    /// symbol image 3.
    /// </summary>
    public static class CCodesysNodeData
    {
        public const int TYPE_KIND_GLOBAL = 8;
        public const int SET_TEXT_OFFSET = 3;
    }
}
