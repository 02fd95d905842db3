using System.Collections.Generic;
using System.Linq;
using System.Xml;
using qualelia.Managers;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A FOB PlusControl board (032 qualelia/Managers/FobPlusControlInterfaceControl.cs edits it): a PCI board
    /// (iocarl: bus, slot) under the page's names: its interface (PCI express or FMC, the board's interrupt mode
    /// ioif), in use (iogu), simulation (its first module slot's modules are off while it simulates), the module
    /// slots (m_inputBits, m_outputBits) and the configuration it belongs to (Driver). The interface (as the
    /// board's interrupt mode) and the simulation are kept as attributes of the interface's element (iocarg.Save).
    /// </summary>
    public class CModuleFobPlusControl : iocarl
    {
        public CModuleFobPlusControl(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public InterfaceType m_propInterface
        {
            get { return (InterfaceType)ioif; }
            set { ioif = (iocaha)value; }
        }

        public bool m_bInUse
        {
            get { return iogu; }
            set { iogu = value; }
        }

        public bool m_bSimulation { get; set; }

        /// <summary>The sizes of the board's memory regions; the configuration keeps none, so no region is listed.</summary>
        public int[] m_memSizes { get; } = new int[0];

        /// <summary>The modules in the board's chain: its module slots, as the FobF page counts its channels.</summary>
        public int m_cModulesInChain => iocd;

        public int SlotNr => ioee;

        public PhysId m_physIO => iocb;

        public iocarf[] m_inputBits => iocc.ToArray();

        public iocarf[] m_outputBits => ioce.ToArray();

        public BoardDriver Driver => new BoardDriver(ioca);

        /// <summary>The driver of the boards: the configuration they belong to.</summary>
        public class BoardDriver
        {
            readonly iocagx config;

            public BoardDriver(iocagx config) { this.config = config; }

            /// <summary>The configuration changed (withInterfaces: the interfaces' state too).</summary>
            public void SetModified(bool withInterfaces) => config.ioci(withInterfaces);

            /// <summary>The PCI boards of the configuration.</summary>
            public IEnumerable<iocarl> Modules => config.iocd.OfType<iocarl>();
        }

        /// <summary>A module slot: the input slots first, then the output slots.</summary>
        public iocarf GetBitGroup(int index) => index < iocc.Count ? iocc[index] : ioce[index - iocc.Count];

        internal override void SaveSettings(XmlWriter w)
        {
            base.SaveSettings(w);
            w.WriteAttributeString("Simulation", m_bSimulation ? "1" : "0");
        }

        internal override void LoadSettings(XmlElement e)
        {
            base.LoadSettings(e);
            m_bSimulation = e.GetAttribute("Simulation") == "1";
        }
    }
}
