using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia.Hardware.ModbusCifX
{
    /// <summary>
    /// The Modbus interface of a CIFX board (032 qualelia/Hardware/ModbusInterfaceControl.cs edits it): whether
    /// it uses the network (Modbus TCP) and then swaps floats, whether it answers, swaps digital data and
    /// ignores the sequence check, kept as attributes of the interface's element (iocarg.Save).
    /// </summary>
    public class ModbusCifXData : iocarg
    {
        public ModbusCifXData(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public bool useNet;
        public bool sendResponse;
        public bool swapDig;
        public bool swapFloat;
        public bool bIgnoreSequence;

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("UseNet", useNet ? "1" : "0");
            w.WriteAttributeString("SendResponse", sendResponse ? "1" : "0");
            w.WriteAttributeString("SwapDig", swapDig ? "1" : "0");
            w.WriteAttributeString("SwapFloat", swapFloat ? "1" : "0");
            w.WriteAttributeString("IgnoreSequence", bIgnoreSequence ? "1" : "0");
        }

        internal override void LoadSettings(XmlElement e)
        {
            useNet = e.GetAttribute("UseNet") == "1";
            sendResponse = e.GetAttribute("SendResponse") == "1";
            swapDig = e.GetAttribute("SwapDig") == "1";
            swapFloat = e.GetAttribute("SwapFloat") == "1";
            bIgnoreSequence = e.GetAttribute("IgnoreSequence") == "1";
        }
    }
}
