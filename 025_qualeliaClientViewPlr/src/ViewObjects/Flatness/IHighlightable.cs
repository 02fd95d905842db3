namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    //a control signals row, picture or text can be highlighted in QAlyzer
    // - highlighted is set in the QPanel
    // - valid: if the corresponding channel is available
    // - channelname of corresponding entry
    internal interface IHighlightable
    {
        bool Highlighted { get; set; }
        bool Valid { get; }
        string ChannelName { get; }
    }
}
