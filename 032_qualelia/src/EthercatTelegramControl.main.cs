// The telegram page as a detail panel of the telegram view (ITelegramControl): selecting a telegram and showing the
// last answer are its SelectTelegram and UpdateDataDisplay.
internal partial class EthercatTelegramControl
{
    public void iotg(int telegram, int datagram)
    {
        SelectTelegram(telegram, datagram);
    }

    public void ioth(qualelia.CEtherCATTelegramList list, qualelia.CEtherCATTelegramData data)
    {
        UpdateDataDisplay(list, data);
    }
}
