namespace qualelia
{
    // The device page as a detail panel of the telegram view (ITelegramControl): it shows the global state of each answer.
    internal partial class EthercatTelegramDeviceControl : ITelegramControl
    {
        public void iotg(int telegram, int datagram)
        {
        }

        public void ioth(CEtherCATTelegramList list, CEtherCATTelegramData data)
        {
            UpdateGlobalState(list, data);
        }
    }
}
