namespace qualelia
{
    /// <summary>A configuration document of an interface card: its id is the module, rack or board id the card is read with.</summary>
    public interface IDoc
    {
        int Id { get; }
    }
}
