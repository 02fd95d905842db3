namespace qualelia.IoConfiguration
{
    /// <summary>Unit of the energy values: mWs/vars/VAs, Ws/vars/VAs or kWs/kvars/kVAs.</summary>
    public enum PMMEnergyScaling
    {
        mWsVarsVAs,
        WsVarsVAs,
        kWsKvarsKVAs,
    }
}
