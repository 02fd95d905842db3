/*
 * Maps each SinumerikConnectionPreset value to a fixed set of connection parameters for a
 * Sinumerik controller, and renders every mapped preset as a Markdown reference. GetPreset builds
 * the values through a switch and returns null for Custom and for any value no case names. All
 * properties are private, and the only reader shown is GetMarkdownDescription. It walks the enum,
 * passes each member through GetPreset, groups the results by hardware and writes the NCK and PLC
 * address, rack and slot for each preset.
 */
using System;
using System.Linq;
using System.Text;

namespace qualelia.Client.IoManager.Sinumerik
{
    /// <summary>
    /// Values for Sinumeric connection presets.
    /// </summary>
    public class SinumerikConnectionPresetValues
    {
        internal const int SINGLESINECACHEDTABLE_ID = 0;

        /// <summary>
        /// Gets the connection preset by value of <see cref="SinumerikConnectionPreset"/>.
        /// </summary>
        public static SinumerikConnectionPresetValues GetPreset(SinumerikConnectionPreset preset)
        {
            // Each case returns a newly built instance, so two calls with the same preset give
            // distinct objects with equal values. Across all cases PlcRack is 0. PlcSlot is 2
            // except in the two 802D presets, which use 0.
            switch (preset)
            {
                // Fixed-IP X120 preset where PLC and NCK share one address and are told apart only
                // by slot: PLC in slot 2, NCK in slot 3.
                case SinumerikConnectionPreset.NCU_840D_SL_X120_slot3:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._840D_sl,
                        PortName = "X120",
                        InterfaceType = NcuInterfaceType.TcpIp,
                        PlcIpAddress = "192.168.214.1",
                        NckIpAddress = "192.168.214.1",
                        Comment = "Fixed IP",
                        PlcMpiAddress = 0,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 0,
                        NckSlot = 3,
                    };

                // Identical to the X120 slot 3 preset except that the NCK is addressed in slot 4.
                case SinumerikConnectionPreset.NCU_840D_SL_X120_slot4:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._840D_sl,
                        PortName = "X120",
                        InterfaceType = NcuInterfaceType.TcpIp,
                        PlcIpAddress = "192.168.214.1",
                        NckIpAddress = "192.168.214.1",
                        Comment = "Fixed IP",
                        PlcMpiAddress = 0,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 0,
                        NckSlot = 4,
                    };

                case SinumerikConnectionPreset.NCU_840D_SL_X130_slot3:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._840D_sl,
                        PortName = "X130",
                        InterfaceType = NcuInterfaceType.TcpIp,
                        PlcIpAddress = "0.0.0.0",
                        NckIpAddress = "0.0.0.0",
                        Comment = "Company network, DHCP client by default, blocked by firewall by default",
                        PlcMpiAddress = 0,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 0,
                        NckSlot = 3,
                    };

                // Same as the X130 slot 3 preset but with NckSlot 4.
                case SinumerikConnectionPreset.NCU_840D_SL_X130_slot4:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._840D_sl,
                        PortName = "X130",
                        InterfaceType = NcuInterfaceType.TcpIp,
                        PlcIpAddress = "0.0.0.0",
                        NckIpAddress = "0.0.0.0",
                        Comment = "Company network, DHCP client by default, blocked by firewall by default",
                        PlcMpiAddress = 0,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 0,
                        NckSlot = 4,
                    };

                case SinumerikConnectionPreset.NCU_840D_SL_X127_slot3_gw:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._840D_sl,
                        PortName = "X127",
                        InterfaceType = NcuInterfaceType.TcpIp,
                        PlcIpAddress = "192.168.214.1",
                        NckIpAddress = "192.168.214.1",
                        Comment = "DHCP server, connected client can also connect to 192.168.214.1",
                        PlcMpiAddress = 0,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 0,
                        NckSlot = 3,
                    };

                // Gateway variant with the NCK in slot 4, otherwise equal to the previous case.
                case SinumerikConnectionPreset.NCU_840D_SL_X127_slot4_gw:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._840D_sl,
                        PortName = "X127",
                        InterfaceType = NcuInterfaceType.TcpIp,
                        PlcIpAddress = "192.168.214.1",
                        NckIpAddress = "192.168.214.1",
                        Comment = "DHCP server, connected client can also connect to 192.168.214.1",
                        PlcMpiAddress = 0,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 0,
                        NckSlot = 4,
                    };

                case SinumerikConnectionPreset.NCU_840D_SL_X127_slot3:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._840D_sl,
                        PortName = "X127",
                        InterfaceType = NcuInterfaceType.TcpIp,
                        PlcIpAddress = "192.168.215.1",
                        NckIpAddress = "192.168.215.1",
                        Comment = "DHCP server, connected client can also connect to 192.168.214.1",
                        PlcMpiAddress = 0,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 0,
                        NckSlot = 3,
                    };

                // Slot 4 counterpart of the X127 preset on 192.168.215.1.
                case SinumerikConnectionPreset.NCU_840D_SL_X127_slot4:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._840D_sl,
                        PortName = "X127",
                        InterfaceType = NcuInterfaceType.TcpIp,
                        PlcIpAddress = "192.168.215.1",
                        NckIpAddress = "192.168.215.1",
                        Comment = "DHCP server, connected client can also connect to 192.168.214.1",
                        PlcMpiAddress = 0,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 0,
                        NckSlot = 4,
                    };

                // Profibus DP preset with empty IP strings and MPI addresses of 0. Because the
                // type is not TcpIp, the Markdown output shows MPI address 0 for both NCK and PLC.
                case SinumerikConnectionPreset.NCU_840D_SL_X102:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._840D_sl,
                        PortName = "X102",
                        InterfaceType = NcuInterfaceType.ProfibusDp,
                        PlcIpAddress = string.Empty,
                        NckIpAddress = string.Empty,
                        Comment = string.Empty,
                        PlcMpiAddress = 0,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 0,
                        NckSlot = 4,
                    };

                // 840D pl hardware on X101 over MPI, with PLC and NCK both at MPI address 13 and
                // the NCK in slot 4. The bus rate is recorded only in Comment.
                case SinumerikConnectionPreset.NCU_840D_PL_X101:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._840D_pl_p4,
                        PortName = "X101",
                        InterfaceType = NcuInterfaceType.MPI,
                        PlcIpAddress = string.Empty,
                        NckIpAddress = string.Empty,
                        Comment = "1,5 MBaud",
                        PlcMpiAddress = 13,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 13,
                        NckSlot = 4,
                    };

                // X122 over MPI with both PLC and NCK at MPI address 2.
                case SinumerikConnectionPreset.NCU_840D_PL_X122_MPI2:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._840D_pl_p4,
                        PortName = "X122",
                        InterfaceType = NcuInterfaceType.MPI,
                        PlcIpAddress = string.Empty,
                        NckIpAddress = string.Empty,
                        Comment = "187,5 kBaud",
                        PlcMpiAddress = 2,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 2,
                        NckSlot = 4,
                    };

                // Same as the MPI2 case except that the NCK moves to MPI address 3 while the PLC
                // stays at 2.
                case SinumerikConnectionPreset.NCU_840D_PL_X122_MPI3:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._840D_pl_p4,
                        PortName = "X122",
                        InterfaceType = NcuInterfaceType.MPI,
                        PlcIpAddress = string.Empty,
                        NckIpAddress = string.Empty,
                        Comment = "187,5 kBaud",
                        PlcMpiAddress = 2,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 3,
                        NckSlot = 4,
                    };

                // Same values as the 840D sl X102 preset apart from Hardware, so it is listed
                // under a different heading in the Markdown output.
                case SinumerikConnectionPreset.NCU_840D_PL_X102:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._840D_pl_p4,
                        PortName = "X102",
                        InterfaceType = NcuInterfaceType.ProfibusDp,
                        PlcIpAddress = string.Empty,
                        NckIpAddress = string.Empty,
                        Comment = string.Empty,
                        PlcMpiAddress = 0,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 0,
                        NckSlot = 4,
                    };

                case SinumerikConnectionPreset.NCU_828D_SL_X130:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._828d_2,
                        PortName = "X130",
                        InterfaceType = NcuInterfaceType.TcpIp,
                        PlcIpAddress = "0.0.0.0",
                        NckIpAddress = "0.0.0.0",
                        Comment = "DHCP client",
                        PlcMpiAddress = 0,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 0,
                        NckSlot = 3,
                    };

                case SinumerikConnectionPreset.NCU_828D_SL_X127:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._828d_2,
                        PortName = "X127",
                        InterfaceType = NcuInterfaceType.TcpIp,
                        PlcIpAddress = "192.168.215.1",
                        NckIpAddress = "192.168.215.1",
                        Comment = "DHCP server",
                        PlcMpiAddress = 0,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 0,
                        NckSlot = 3,
                    };

                // 810D repeats the 840D pl X122 MPI2 values under a different Hardware value.
                case SinumerikConnectionPreset.NCU_810D_PL_X122_MPI2:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._810d,
                        PortName = "X122",
                        InterfaceType = NcuInterfaceType.MPI,
                        PlcIpAddress = string.Empty,
                        NckIpAddress = string.Empty,
                        Comment = "187,5 kBaud",
                        PlcMpiAddress = 2,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 2,
                        NckSlot = 4,
                    };

                // 810D counterpart of the MPI3 preset, with the PLC at MPI address 2 and the NCK
                // at 3.
                case SinumerikConnectionPreset.NCU_810D_PL_X122_MPI3:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._810d,
                        PortName = "X122",
                        InterfaceType = NcuInterfaceType.MPI,
                        PlcIpAddress = string.Empty,
                        NckIpAddress = string.Empty,
                        Comment = "187,5 kBaud",
                        PlcMpiAddress = 2,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 3,
                        NckSlot = 4,
                    };

                // InterfaceType is Ethernet, not TcpIp, and both IP strings are empty.
                // GetMarkdownDescription therefore prints MPI address 0 for NCK and PLC rather
                // than an IP address.
                case SinumerikConnectionPreset.NCU_810Di_Ethernet:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._810di,
                        PortName = "Ethernet",
                        InterfaceType = NcuInterfaceType.Ethernet,
                        PlcIpAddress = string.Empty,
                        NckIpAddress = string.Empty,
                        Comment = string.Empty,
                        PlcMpiAddress = 0,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 0,
                        NckSlot = 3,
                    };

                // 810Di over MPI with both stations at address 2 and the NCK in slot 4.
                case SinumerikConnectionPreset.NCU_810Di_MPI:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._810di,
                        PortName = "MPI",
                        InterfaceType = NcuInterfaceType.MPI,
                        PlcIpAddress = string.Empty,
                        NckIpAddress = string.Empty,
                        Comment = "1,5 MBaud",
                        PlcMpiAddress = 2,
                        PlcRack = 0,
                        PlcSlot = 2,
                        NckMpiAddress = 2,
                        NckSlot = 4,
                    };

                // The only preset where PLC and NCK have different IP addresses (ending .22 and
                // .21). It is also one of the two presets where both slots are 0.
                case SinumerikConnectionPreset.NCU_802D_SL_X5:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._802d,
                        PortName = "X5",
                        InterfaceType = NcuInterfaceType.TcpIp,
                        PlcIpAddress = "169.254.11.22",
                        NckIpAddress = "169.254.11.21",
                        Comment = "TCP port 102 (S7 protocol) must be opened in control panel",
                        PlcMpiAddress = 0,
                        PlcRack = 0,
                        PlcSlot = 0,
                        NckMpiAddress = 0,
                        NckSlot = 0,
                    };

                // PG/PC over RS232 with no IP, and every MPI address, rack and slot set to 0. Its
                // type is not TcpIp, so its description shows MPI address 0.
                case SinumerikConnectionPreset.NCU_802D_SL_X8:
                    return new SinumerikConnectionPresetValues
                    {
                        Hardware = qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware._802d,
                        PortName = "X8",
                        InterfaceType = NcuInterfaceType.PgPc,
                        PlcIpAddress = string.Empty,
                        NckIpAddress = string.Empty,
                        Comment = "(RS232) (PG/PC-interface: 802D(PPI)",
                        PlcMpiAddress = 0,
                        PlcRack = 0,
                        PlcSlot = 0,
                        NckMpiAddress = 0,
                        NckSlot = 0,
                    };

                // Custom, and any integer cast to the enum that no case names, yield null.
                // GetMarkdownDescription filters these out; any other caller has to check for null
                // before use.
                case SinumerikConnectionPreset.Custom:
                default:
                    return null;
            }
        }

        /// <summary>
        /// Serves as the grouping key in GetMarkdownDescription, so presets sharing a hardware
        /// value are written under one heading.
        /// </summary>
        private qualelia.IoConfiguration.Sinumerik.SinumerikNcuHardware Hardware { get; set; }
        /// <summary>
        /// The X-port or PG/PC interface name
        /// </summary>
        private string PortName { get; set; }
        /// <summary>
        /// Interface type
        /// </summary>
        private NcuInterfaceType InterfaceType { get; set; }
        /// <summary>
        /// Remarks on the connection, e.g. the bus rate
        /// </summary>
        private string Comment { get; set; }
        /// <summary>
        /// The IP address of the NCK
        /// </summary>
        private string NckIpAddress { get; set; }
        /// <summary>
        /// The MPI address of the NCK
        /// </summary>
        private int NckMpiAddress { get; set; }
        /// <summary>
        /// No case in GetPreset assigns NckRack, so it keeps the int default of 0 and the NCK rack
        /// is always printed as 0.
        /// </summary>
        private int NckRack { get; set; }
        /// <summary>
        /// NCK slot: 3 or 4 for most presets and 0 for the 802D ones.
        /// </summary>
        private int NckSlot { get; set; }
        /// <summary>
        /// Printed for the PLC only when InterfaceType is TcpIp; for every other type PlcMpiAddress
        /// is printed instead.
        /// </summary>
        private string PlcIpAddress { get; set; }
        /// <summary>
        /// Printed whenever InterfaceType is anything other than TcpIp, which includes Ethernet,
        /// ProfibusDp and PgPc as well as MPI.
        /// </summary>
        private int PlcMpiAddress { get; set; }
        private int PlcRack { get; set; }
        private int PlcSlot { get; set; }

        /// <summary>
        /// Builds a Markdown document with one level-2 heading per hardware value and one level-3
        /// section per preset. Each section lists NCK and PLC address, rack and slot. The method
        /// depends only on the enum and GetPreset, so a new case in GetPreset appears here without
        /// further changes.
        /// </summary>
        public static string GetMarkdownDescription()
        {
            // AppendLine ends lines with Environment.NewLine, while the per-preset text below uses
            // literal \r\n line breaks.
            StringBuilder builder = new StringBuilder()
                .AppendLine("# Sinumerik connection settings")
                .AppendLine();
            // Enum.GetValues returns the members ordered by their underlying values, and GetPreset
            // turns each one into a preset. The null results from Custom and unmapped members are
            // dropped. GroupBy orders groups by where their first preset appears and keeps presets
            // in enum order inside each group.
            foreach (var group in Enum.GetValues(typeof(SinumerikConnectionPreset))
                .Cast<SinumerikConnectionPreset>()
                .Select(GetPreset)
                .Where(preset => preset != null)
                .GroupBy(preset => preset.Hardware))
            {
                // The heading is the hardware enum member's name as returned by ToString, such as
                // _840D_sl, including its leading underscore.
                builder.Append("## ").AppendLine(group.Key.ToString()).AppendLine();
                foreach (var preset in group)
                {
                    // The heading combines the port name with the interface type's enum name,
                    // giving for example "X120 (TcpIp)".
                    builder.Append(string.Format("### {0} ({1})", preset.PortName, preset.InterfaceType)).AppendLine();
                    // {0} is the Comment; when it is empty, only blank lines remain above the NCK
                    // heading. {1} and {4} switch between IP and MPI address solely on whether
                    // InterfaceType is TcpIp. Traced for NCU_840D_PL_X122_MPI3, the NCK lines read
                    // "MPI address: 3", Rack 0, Slot 4, and the PLC lines read "MPI address: 2",
                    // Rack 0, Slot 2.
                    builder.Append(string.Format(
                        "\r\n\r\n{0}\r\n\r\n" +
                        "#### NCK connection\r\n\r\n" +
                        " + {1}\r\n" +
                        " + Rack: {2}\r\n" +
                        " + Slot: {3}\r\n\r\n" +
                        "#### PLC connection\r\n" +
                        " + {4}\r\n" +
                        " + Rack: {5}\r\n" +
                        " + Slot: {6}\r\n\r\n",
            preset.Comment,
           preset.InterfaceType == NcuInterfaceType.TcpIp ? "IP address: " + preset.NckIpAddress : string.Format("MPI address: {0}", preset.NckMpiAddress),
            preset.NckRack, preset.NckSlot,
            preset.InterfaceType == NcuInterfaceType.TcpIp ? "IP address: " + preset.PlcIpAddress : string.Format("MPI address: {0}", preset.PlcMpiAddress),
            preset.PlcRack, preset.PlcSlot));
                }
            }
            // Returns the whole document as one string. Nothing is cached, so each call rebuilds
            // every preset through GetPreset.
            return builder.ToString();
        }
    }
}
