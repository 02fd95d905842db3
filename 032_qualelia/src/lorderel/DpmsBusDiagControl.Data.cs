using System.Runtime.InteropServices;

namespace lorderel
{
    // The bus answer of the DPMS bus panel (DpmsBusDiagControl.cs): the bus block iomakj (baud rate code, cycle time,
    // master address, station counts, highest address, timeout and corrupt telegram counts) and then one byte per station
    // address 0..126 (0: no slave; else the slave's state, bit 4 set when it is on another token ring, bit 6 on a
    // collision). ioma shows it (null or an answer too short: the empty panel) and keeps it for the slave a user opens.
    internal partial class DpmsBusDiagControl
    {
        private const int Stations = 127;

        public void ioma(byte[] data)
        {
            int block = Marshal.SizeOf(typeof(iomakj));
            bool valid = data != null && data.Length >= block + Stations;
            this.data = valid ? data : null;
            System.Windows.Forms.TextBox[] fields = { tbBaudrate, tbCycleTime, tbMaster, tbOnline, tbActive, tbPhantom, tbOffline, tbHighAddr, tbCorrupt, tbCollision };
            int collisions = 0;
            for (int station = 0; station < slaveView.info.Length; station++)
            {
                byte state = valid && station < Stations ? data[block + station] : (byte)0;
                ioman.q tile = slaveView.info[station];
                tile.name = station.ToString();
                tile.present = state != 0;
                tile.mode = 2;
                tile.status = (state & 0x50) == 0;
                if ((state & 0x40) != 0)
                    collisions++;
            }
            if (valid)
            {
                GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
                iomakj bus;
                try { bus = (iomakj)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(iomakj)); }
                finally { handle.Free(); }
                object[] values = { GetBaudrateText((byte)bus.Baudrate), bus.CycleTime + " µs", bus.Master, bus.Online, bus.Active, bus.Phantom, bus.Offline, bus.HighAddress, bus.Corrupt, collisions };
                for (int i = 0; i < fields.Length; i++)
                    fields[i].Text = values[i].ToString();
            }
            else
            {
                foreach (System.Windows.Forms.TextBox field in fields)
                    field.Text = "";
            }
            ResetSlaves();
        }
    }
}
