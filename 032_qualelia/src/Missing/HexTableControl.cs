// The hex table of a card's memory page (PcmciaInterfaceControl): the hex viewer over the page's
// memory mirror; the visible window (Location_, Count) is the range the page polls, and bytes the
// user edits are written back to the card (WriteMemory).
using System;

namespace qualelia
{
    public class HexTableControl : HexViewer
    {
        public HexTableControl()
        {
            this.AllowWrite = true;
        }

        /// <summary>Raised when the visible window moves or changes size (scroll, resize).</summary>
        public event EventHandler WriteLocation
        {
            add { this.ViewChanged += value; }
            remove { this.ViewChanged -= value; }
        }

        /// <summary>Raised with the address and the bytes the user wrote.</summary>
        public event WriteMemoryHandler WriteMemory
        {
            add { this.WriteData += value; }
            remove { this.WriteData -= value; }
        }

        /// <summary>The first address shown.</summary>
        public int Location_ => this.FirstVisibleAddress;

        /// <summary>The number of bytes shown.</summary>
        public int Count => this.VisibleByteCount;

        public void SetMemory(byte[] memory) => this.SetData(memory);

        public void UpdateMemory(byte[] source, int sourceOffset, int count, int targetOffset)
            => this.UpdateData(source, sourceOffset, count, targetOffset);

        /// <summary>Drops the pending edit: the write dialog is closed.</summary>
        public void Unselect() => this.iomac();
    }
}
