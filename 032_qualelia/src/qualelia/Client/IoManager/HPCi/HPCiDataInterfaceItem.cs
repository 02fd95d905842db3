/*
 * Wraps one HPCi CPU data interface record for display, turning its numeric offsets and sizes into
 * hexadecimal strings and keeping a separately derived PC interface label. Update merges a newer
 * record into the wrapped one field by field and rebuilds that label from the IO configuration. It
 * returns true when any field or the label differed.
 */
using qualelia.IoConfiguration;


namespace qualelia.Client.IoManager.HPCi
{
    class HPCiDataInterfaceItem
    {
        /// <summary>
        /// Changed in place by Update, and the display properties read its current values.
        /// </summary>
        protected CHPCiFullCPUInfo.CHPCiCPUDataInterface dataItf;
        protected string pcItf;
        public HPCiDataInterfaceItem(CHPCiFullCPUInfo.CHPCiCPUDataInterface dataItf)
        {

            this.dataItf = dataItf;
            // Starts empty, so PCOffset and PCSize show blank until an Update resolves a label for
            // the interface.
            this.pcItf = "";
        }

        public string TimeClass
        {
            get
            {
                return this.dataItf.TimeClass.ToString();
            }
        }

        public string Name
        {
            get
            {
                return dataItf.Name;
            }
        }

        public string HPCiOffset
        {
            get
            {
                // X8 pads to eight hex digits. For example, an offset of 416 gives "0x000001A0".
                return "0x" + dataItf.HPCiOffset.ToString("X8");
            }
        }

        public string HPCiSize
        {
            get
            {
                // Only four digits are used here. For example, a size of 16 gives "0x0010".
                return "0x" + dataItf.HPCiSize.ToString("X4");
            }
        }
        
        public string PCItf
        {
            get
            {
                return pcItf;
            }
        }

        public string PCOffset
        {
            get
            {
                // The PC-side offset is shown only once a PC interface label has been resolved. An
                // empty label yields an empty string instead of a number.
                if (pcItf.Length > 0)
                    return "0x" + dataItf.PCOffset.ToString("X8");
                else
                    return "";
            }
        }

        public string PCSize
        {
            get
            {
                // Same rule as PCOffset: the size stays blank while the label is empty.
                if (pcItf.Length > 0)
                    return "0x" + dataItf.PCSize.ToString("X4");
                else
                    return "";
            }
        }

        public bool PCSwap
        {
            get
            {
                return dataItf.PCSwap;
            }
        }

        /// <summary>
        /// Copies each differing field of itf into the wrapped record, then recomputes the PC
        /// interface label from itf.PCItf and ioConfig. Returns false only when every field and the
        /// label already matched.
        /// </summary>
        public bool Update(CHPCiFullCPUInfo.CHPCiCPUDataInterface itf, iocagx ioConfig)
        {
            bool modified = false;

            if (dataItf.TimeClass != itf.TimeClass)
            {
                modified = true;
                dataItf.TimeClass = itf.TimeClass;
            }

            if (dataItf.HPCiItfType != itf.HPCiItfType)
            {
                modified = true;
                dataItf.HPCiItfType = itf.HPCiItfType;
            }

            if (dataItf.HPCiOffset != itf.HPCiOffset)
            {
                modified = true;
                dataItf.HPCiOffset = itf.HPCiOffset;
            }

            if (dataItf.HPCiSize != itf.HPCiSize)
            {
                modified = true;
                dataItf.HPCiSize = itf.HPCiSize;
            }

            if (dataItf.PCOffset != itf.PCOffset)
            {
                modified = true;
                dataItf.PCOffset = itf.PCOffset;
            }

            if (dataItf.PCSize != itf.PCSize)
            {
                modified = true;
                dataItf.PCSize = itf.PCSize;
            }

            if (dataItf.PCSwap != itf.PCSwap)
            {
                modified = true;
                dataItf.PCSwap = itf.PCSwap;
            }

            if (dataItf.Name != itf.Name)
            {
                modified = true;
                dataItf.Name = itf.Name;
            }
            // The label is built as ioccz, then a space and the node name when the node's iocc
            // flag is set, then a dot and the position text when ioczw.ioca finds one. A failed
            // lookup stops the label where it is, so it can stay empty.
            string board = "";
            PhysId p = new PhysId(itf.PCItf);
            iocarg ioB = ioConfig.iocf(p);
            if (ioB != null)
            {
                board = ioB.ioccz;

                iocarf node = ioB.ioca(p.LinkNr);
                if (node != null)
                {
                    if(node.iocc == true)
                    {
                        board += " " + node.Name;
                        if (ioczw.ioca(p.Position) != null)
                            board += "." + ioczw.ioca(p.Position).ToString();
                    }
                }
            }
            // Compared after the label is fully built, so an unchanged label does not count as a
            // modification.
            if (pcItf != board)
            {
                modified = true;
                pcItf = board;
            }
            return modified;
        }
    }
}
