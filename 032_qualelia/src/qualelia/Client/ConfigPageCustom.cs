namespace qualelia.Client
{
    /// <summary>
    /// The page of the custom Codesys connection panel (ConfigCustom): the panel's test and address book
    /// buttons run their command for the module through the page's owner (the Codesys connection page, CodesysConfigPanel).
    /// Made without an owner, it is the readable Codesys module page's connection page (iomyu): the Codesys
    /// connection control, which is then its owner.
    /// </summary>
    internal class ConfigPageCustom : iomyu
    {
        private readonly CodesysConfigPanel owner;
        private readonly qualelia.Driver.Controls.CodesysConnControl connection;
        private bool loaded;

        public ConfigPageCustom(CodesysConfigPanel owner)
        {
            this.owner = owner;
        }

        public ConfigPageCustom()
        {
            this.connection = new qualelia.Driver.Controls.CodesysConnControl();
            this.owner = this.connection;
        }

        public System.Windows.Forms.Control iond => this.connection;

        public void ioqx(iocalv module)
        {
            this.connection.LoadData(module);
            this.loaded = true;
        }

        /// <summary>Before a module was loaded there is nothing to write back.</summary>
        public void ioqy()
        {
            if (this.loaded)
                this.connection.SaveData();
        }

        public void ioqz(bool readOnly) => this.connection.SetReadOnly(readOnly);

        public void iora(DiagCommandType command, IQualeliaCallback callback = null) => this.owner.iora(command, callback);

        public void ioqv(IDiagnoseProvider provider, System.Collections.Generic.List<DiagnoseRequest> requests, ref int index) => this.connection.AddRequests(provider, requests, ref index);

        public void ioqw(object[] results) => this.connection.HandleReplies(results);

        public void FireOnDiagCommand(DiagCommandType type, object argument)
        {
            owner.iora(type, argument);
        }
    }
}
