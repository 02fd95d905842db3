namespace qualelia.Expressions.Data
{
    /// <summary>
    /// Adds a channel's diagnostic tree to an editor tree view.
    /// </summary>
    public interface IChannelDiagnose
    {
        /// <param name="Nodes"></param>
        /// <param name="idHistory">the id's of the channels that lead to this point</param>
        /// <returns></returns>
        bool Diagnose(System.Windows.Forms.TreeNodeCollection Nodes, System.Collections.Generic.List<string> idHistory);
    }
}
