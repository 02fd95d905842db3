namespace qualelia.NonResources
{
    /// <summary>Who opened a PQU signal table (BridgeGUIEditList.mCaller): the module's own page.</summary>
    public enum CurentCallerType
    {
        Module
    }
}
