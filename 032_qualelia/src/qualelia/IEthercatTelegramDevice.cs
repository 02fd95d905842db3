namespace qualelia
{
    /// <summary>The device page of the EtherCAT telegram view: the state of a slave and the global state of the process image.</summary>
    public interface IEthercatTelegramDevice
    {
        void UpdateSlave(int Index, int State);

        void UpdateGlobalState(CEtherCATTelegramList info, CEtherCATTelegramData cfg);
    }
}
