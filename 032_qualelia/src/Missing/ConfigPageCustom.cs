namespace qualelia.Client
{
    /// <summary>
    /// The page of the custom Codesys connection panel (ConfigCustom): the panel's test and address book
    /// buttons run their command for the module through the page's owner (the Codesys connection page, iomyn).
    /// </summary>
    internal class ConfigPageCustom
    {
        private readonly iomyn owner;

        public ConfigPageCustom(iomyn owner)
        {
            this.owner = owner;
        }

        public void FireOnDiagCommand(DiagCommandType type, object argument)
        {
            owner.iora(type, argument);
        }
    }
}
