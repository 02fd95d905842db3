/*
 * Wraps one CPU data interface record for display: offsets and sizes are shown as hexadecimal
 * strings, and the PC-side columns stay blank until a PC interface name has been resolved. Update
 * compares a newly delivered record field by field and writes each difference into the held
 * record. It then rebuilds the PC interface name from the I/O configuration's link, port and
 * position. It returns whether anything changed, so a caller knows when to refresh.
 */
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.XPAdv
{
    using IoConfig = global::iocagx; // the document type; the DGM200E page imports a namespace qualelia.IoConfig
    class XPAdvDataInterfaceItem
    {
        protected CHPCiFullCPUInfo.CHPCiCPUDataInterface dataItf;
        /// <summary>
        /// Display name of the PC interface, built only by Update; while it is empty, PCOffset and
        /// PCSize return empty strings.
        /// </summary>
        protected string pcItf;
        
        public XPAdvDataInterfaceItem(CHPCiFullCPUInfo.CHPCiCPUDataInterface dataItf)
        {
            this.dataItf = dataItf;  
            this.pcItf = "";
        }

        public string Name
        {
            get { return dataItf.Name; }
        }

        public string XPOffset
        {
            // X8 pads to eight uppercase hex digits, so an offset of 4096 is shown as
            // "0x00001000".
            get { return   "0x" +  dataItf.HPCiOffset.ToString("X8") ; }
        }

        public string XPSize
        {
            // X4 pads to at least four digits, so 255 is shown as "0x00FF"; values above 0xFFFF
            // simply get more digits.
            get { return "0x" + dataItf.HPCiSize.ToString("X4"); }
        }
       
        public string PCItf
        {
            get { return pcItf; }
        }
        public string PCOffset
        {
            // Tied to pcItf rather than to the offset value, so an unresolved interface shows
            // blank instead of "0x00000000".
            get { return (pcItf.Length > 0) ? "0x" +  dataItf.PCOffset.ToString("X8") : ""; }
        }
        public string PCSize
        {
            get { return (pcItf.Length > 0) ? "0x" +  dataItf.PCSize.ToString("X4") : ""; }
        }
        public bool PCSwap
        {
            get { return dataItf.PCSwap; }
        }

        /// <summary>
        /// Each field that differs is copied from itf and marks the result modified. The PC
        /// interface name is then recomputed from ioConfig, so a configuration change alone can
        /// also make this return true.
        /// </summary>
        public bool Update(CHPCiFullCPUInfo.CHPCiCPUDataInterface itf, IoConfig ioConfig)
        {
            bool modified = false;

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
            string pcItfName = "";


            // The name grows in stages. The link's display name comes first, then " " and the port
            // name only if that port exists and is enabled, then "." and the position name only if
            // the position is valid. For example, link "L" with enabled port "P" and no valid
            // position gives "L P". With no matching link, the name stays empty.
            PhysId physId = new PhysId(itf.PCItf);
            IoLink link = ioConfig.FindLink(physId);
            if (link != null)
            {
                pcItfName = link.DisplayName;
                IoPort port = link.GetPort(physId.LinkNr);
                if (port != null && port.Enabled)
                {
                    pcItfName += " " + port.Name;
                    if (PositionInfo.IsValid(physId.Position))
                    {
                        pcItfName += "." + PositionInfo.GetName(physId.Position).ToString();
                    }
                }
            }

            // Compared against the previous name so a renamed or removed link is reported as a
            // modification.
            if (this.pcItf != pcItfName)
            {
                this.pcItf = pcItfName;
                modified = true;
            }
            return modified;
        }

     

    }
}
