using System.Windows.Forms;


namespace qualelia.Expressions
{
    /// <summary>
    /// Interface defining the functions that can be used to search a channel.
    /// </summary>
    public interface IChannelDataStore
    {
        qualelia.Expressions.Data.IChannelData SearchChannel(string id);
        qualelia.Expressions.Data.IChannelData GetTimeChannel();
        qualelia.Expressions.Data.IChannelData SearchTextChannel(string id);
        qualelia.Expressions.Data.IChannelData SearchPlaceholder(string name);
    }
}
