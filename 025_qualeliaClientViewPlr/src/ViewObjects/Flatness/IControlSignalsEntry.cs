namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    //interface for a control signal
    // - ChannelName to get the signal value of this channel
    // - ChannelId: can also be ref:filework_done to use a reference channel
    internal interface IControlSignalsEntry
    {
        string ChannelName { get; set; }
        string ChannelId { get; set; }  //settings not serialized
    };
}
