namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Page of a device: the module page, initialised with the device it shows (InitControl), whose tabs a
    /// device page completes (InitTabs: true the first time), with the device's analog and digital signal
    /// grids; EndEdit takes the page's own edits into the device when the page is applied or left, and
    /// UpdateReadOnly follows the device's read-only state.
    /// </summary>
    internal class DevicePropertiesControl : ModuleControl
    {
        /// <summary>The device shown.</summary>
        protected iocalv module;

        bool tabsMade;

        protected z digitalSignalGrid => iomde;

        public override void Initialize(object obj, object obj2)
        {
            InitControl(obj, obj2);
            base.Initialize(obj, obj2);
        }

        public virtual void InitControl(object obj, object ps)
        {
            module = ps as iocalv ?? (obj as iocals)?.ioca ?? obj as iocalv;
        }

        protected override void UpdateTabPages(bool force)
        {
            base.UpdateTabPages(force);
            InitTabs(!tabsMade);
            tabsMade = true;
        }

        protected virtual void InitTabs(bool firsttime)
        {
        }

        public override void ResetModule()
        {
            EndEdit();
            base.ResetModule();
        }

        public virtual void EndEdit()
        {
        }

        protected override void ReadOnlyChange()
        {
            base.ReadOnlyChange();
            if (module != null)
                UpdateReadOnly();
        }

        protected virtual void UpdateReadOnly()
        {
        }
    }
}
