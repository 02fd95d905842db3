namespace qualelia
{
    /// <summary>What a channel list of a module is asked for: all its channels, or none (only the information that it is asked).</summary>
    public enum ChannelListMode
    {
        All = 0,
        NoChannels = 1,
    }
}
