namespace qualelia.Client.Grid
{
    /// <summary>An editor whose pending cell edits are written back by Commit, called when an OK-like button is pressed.</summary>
    internal interface ICommittable
    {
        void Commit();
    }
}
