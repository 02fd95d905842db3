namespace qualelia.Client.IoManager.TextCreator
{
    /// <summary>
    /// A B&amp;R address book read from the client's copy of a server book (PvIAddressbookShieldedServer.Load): the
    /// PVI address book iocawy of that file. ActivateConfigUpdate: its symbols follow the copy (read again when it changed).
    /// </summary>
    internal class PviServerAddressbook : iocawy
    {
        public PviServerAddressbook(string file) : base(file) { }

        public void ActivateConfigUpdate()
        {
            ioca();
        }
    }
}
