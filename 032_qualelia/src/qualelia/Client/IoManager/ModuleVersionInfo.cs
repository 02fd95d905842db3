/*
 * Holds the slot, name and version strings of one module together with a dirty flag. Each property
 * setter raises the flag only when the stored value really changes. A reader can therefore redraw
 * just the entries that changed and then reset Changed itself.
 */
namespace qualelia.Client.IoManager
{
    class ModuleVersionInfo
    {
        /// <summary>
        /// Set by any real change and cleared only from outside through Changed.
        /// </summary>
        bool bChanged;
        string slot;
        string name;
        string hwVer;
        string fwVer;
        string fpgaVer;
        string serialNr;

        public ModuleVersionInfo(string slot)
        {
            this.slot = slot;
            this.name = "";
            this.hwVer = "";
            this.fwVer = "";
            this.fpgaVer = "";
            this.serialNr = "";
            // Starts as changed so a new entry is picked up on its first check, with all texts
            // empty instead of null.
            bChanged = true;
        }

        public bool Changed
        {
            get { return bChanged; }
            set { bChanged = value;}
        }

        public string Slot
        {
            get { return slot; }
            set
            {
                // The string comparison is by content, so reassigning an equal value leaves the
                // entry unmarked.
                if (slot == value) return;
                slot = value;
                bChanged = true;
            }
        }

        public string Name
        {
            get { return name; }

            set
            {
                if (name == value)
                    return;
                name = value;
                bChanged = true;
            }
        }

        public string HWVersion
        {
            get { return hwVer; }
            set
            {
                if (hwVer == value)
                    return;
                hwVer = value;
                bChanged = true;
            }
        }

        public string FWVersion
        {
            get { return fwVer; }
            set
            {
                if (fwVer == value)
                    return;
                fwVer = value;
                bChanged = true;
            }
        }

        public string FPGAVersion
        {
            get { return fpgaVer; }
            set
            {
                if (fpgaVer == value)
                    return;
                fpgaVer = value;
                bChanged = true;
            }
        }

        public string SerialNr
        {
            get { return serialNr; }
            set
            {
                if (serialNr == value)
                    return;
                serialNr = value;
                bChanged = true;
            }
        }
    }
}
