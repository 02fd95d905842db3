using System.Collections;
using System.Runtime.InteropServices;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;

// The DP inspector as the tree's node handlers (iomls) see it: its panel cache is the iomie control cache,
// and its tree is built from the rack data the card answers (ehg).
partial class DpmsInspectorControl
{
    /// <summary>Station addresses of a bus (a slave is asked for by bus * 128 + address, see GetSlaveData).</summary>
    const int StationCount = 128;

    /// <summary>
    /// The rack data holds a block per bus: the bus parameter block (iomakj, shown by the bus panel at the
    /// bus node's offset), then a byte per station address: 0 no slave, else the slave's device type (its
    /// low nibble picks the image, see GetImageIndex; a set high nibble: the slave exchanges data, its node blinks).
    /// </summary>
    static readonly int BusBlockSize = Marshal.SizeOf(typeof(iomakj)) + StationCount;

    /// <summary>What the tree shows now (the station bytes and the slave texts), to rebuild it only on a change.</summary>
    private string shownLayout;

    /// <summary>The panels made for the tree's nodes, by key (the same table as Panels).</summary>
    public Hashtable iomt
    {
        get { return panels; }
    }

    /// <summary>
    /// Keeps the rack data (null: none valid), builds the tree of buses and slaves from it when it changed,
    /// and selects the node of <paramref name="slave"/> (else the node selected before). Returns whether
    /// there is rack data.
    /// </summary>
    private bool ehg(byte[] data, SlaveAddress slave)
    {
        rackData = data;
        iocsd config = bus.ioni as iocsd;
        int buses = data == null ? 0 : data.Length / BusBlockSize;
        System.Text.StringBuilder layout = new System.Text.StringBuilder();
        for (int b = 0; b < buses; b++)
            for (int station = 0; station < StationCount; station++)
            {
                byte type = data[b * BusBlockSize + BusBlockSize - StationCount + station];
                layout.Append(type).Append(type != 0 ? SlaveText(config, b, station) : "").Append(';');
            }
        if (slave == null && layout.ToString() == shownLayout && tree.Nodes.Count > 0 == buses > 0)
            return data != null;
        shownLayout = layout.ToString();

        SlaveAddress selected = slave ?? (tree.SelectedNode?.Tag as iomls)?.ioma as SlaveAddress;
        Node toSelect = null;
        bool inOut = false;
        tree.Nodes.Clear();
        for (int b = 0; b < buses; b++)
        {
            int offset = b * BusBlockSize;
            string busText = global::iomf.ioma("DpmsBus", b);
            Node busNode = new Node(busText, Image1, Image1) { Tag = new BusNode(this, new SlaveAddress(offset, -1, busText)) };
            tree.Nodes.Add(busNode);
            if (selected != null && selected.Size < 0 && selected.Offset == offset)
                toSelect = busNode;
            for (int station = 0; station < StationCount; station++)
            {
                byte type = data[offset + BusBlockSize - StationCount + station];
                if (type == 0)
                    continue;
                string text = SlaveText(config, b, station);
                iompa info = new iompa(this, new SlaveAddress(b, station, text), GetImageIndex(type), (type & 0xF0) != 0);
                Node node = new Node(station + ": " + text, info.iomm, info.iomm) { Tag = info };
                busNode.Nodes.Add(node);
                inOut |= info.ioml;
                if (selected != null && selected.Size == station && selected.Offset == b)
                    toSelect = node;
            }
            busNode.Expand();
        }
        if (toSelect != null)
            tree.SelectedNode = toSelect;
        else if (pnlRight.Controls.Count > 0)
            pnlRight.Controls.Clear();
        timer1.Enabled = inOut && Visible;
        return data != null;
    }

    /// <summary>The text given to a slave (iocsd's tables), else "Slave".</summary>
    private static string SlaveText(iocsd config, int busNr, int station)
    {
        string[] texts = config == null ? null : busNr == 0 ? config.iocc : busNr == 1 ? config.iocd : null;
        string text = texts == null ? null : texts[station];
        return string.IsNullOrEmpty(text) ? global::iomf.ioma("Slave") : text;
    }

    /// <summary>Handler of a bus node: the bus panel shows the bus parameter block at the node's offset.</summary>
    private class BusNode : iomls
    {
        public BusNode(iomie manager, SlaveAddress bus) : base(manager, bus)
        {
        }

        public override System.Windows.Forms.Control iopc()
        {
            System.Windows.Forms.Control control = this.avj.iomt["DpmsInspectorBusControl"] as System.Windows.Forms.Control;
            if (control == null)
            {
                control = new DpmsInspectorBusControl();
                this.avj.iomt["DpmsInspectorBusControl"] = control;
            }
            return control;
        }
    }
}
