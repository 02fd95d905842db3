// What the S7 data block symbol picker (qualelia.Controls.S7SymbolSelector) reads: the blocks of an S7
// address book's CPU (S7Client, the books *.adr), each data block folder ("DBS", or "BLOCKS" in a TIA
// project) with its blocks and the direction of their signals, and the picker's base and images.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Plugins
{
    /// <summary>
    /// The symbols of the S7 address books as the symbol picker reads them: the CPU of a book (the
    /// source) as an S7Datablock, made anew (with a new index) whenever its book was read again.
    /// </summary>
    internal class S7SymbolAccessor
    {
        private static readonly S7SymbolAccessor instance = new S7SymbolAccessor();
        private readonly Dictionary<string, S7Datablock> read = new Dictionary<string, S7Datablock>(StringComparer.OrdinalIgnoreCase);
        private int lastIndex;
        private bool uuuPos = true;

        public static S7SymbolAccessor Instance
        {
            get { return instance; }
        }

        /// <summary>Whether the UUU position is used; the picker turns it off before it reads.</summary>
        public void useOfUUUPos(bool use)
        {
            uuuPos = use;
        }

        /// <summary>The blocks of the address book of that name (null when there is none), its book read again when it changed since.</summary>
        public S7Datablock getDatablockAndUpdateIfOlder(string source)
        {
            S7AdbClientBase client = S7AdbClientBase.ioma;
            S7Cpu cpu = client == null ? null : client.GetCpuUpdatedIfOlder(source);
            if (cpu == null)
                return null;
            S7Datablock db;
            if (!read.TryGetValue(source, out db) || db.Cpu != cpu)
            {
                db = new S7Datablock(cpu, ++lastIndex);
                read[source] = db;
            }
            return db;
        }
    }

    /// <summary>The blocks of an address book's CPU: its folders as subobjects; index tells one reading from another.</summary>
    internal class S7Datablock
    {
        public S7Datablock(S7Cpu cpu, int index)
        {
            Cpu = cpu;
            this.index = index;
            subObjects = new List<S7Subobject>();
            foreach (iocayx folder in cpu.iocda)
                subObjects.Add(new S7Subobject(folder));
        }

        public S7Cpu Cpu { get; private set; }
        public readonly int index;
        public readonly List<S7Subobject> subObjects;

        /// <summary>The symbol data is ready (the blocks are in order).</summary>
        public bool isComplete
        {
            get { return Cpu.iocg; }
        }

        /// <summary>The data blocks are in a "BLOCKS" folder (a TIA project's, whose blocks have kinds) rather than "DBS".</summary>
        public bool isBlock
        {
            get { return Cpu.iocda.Exists(f => f.Name.ToUpperInvariant() == "BLOCKS"); }
        }

        public void fillComplete()
        {
            Cpu.ioca(null);
            foreach (S7Subobject subobject in subObjects)
                subobject.Fill();
        }
    }

    /// <summary>A folder of the CPU ("DBS", "BLOCKS", "SYMBOL", ...) with its blocks as symbols.</summary>
    internal class S7Subobject
    {
        private readonly iocayx folder;

        public S7Subobject(iocayx folder)
        {
            this.folder = folder;
            symbols = new List<S7Symbol>();
            Fill();
        }

        public string Name
        {
            get { return folder.Name; }
        }

        public readonly List<S7Symbol> symbols;

        /// <summary>Takes the folder's blocks in their current order.</summary>
        internal void Fill()
        {
            symbols.Clear();
            foreach (iocayy block in folder.iocdu)
                symbols.Add(new S7Symbol(block));
        }
    }

    /// <summary>
    /// A block of the address book as a symbol: its name, number (dataBlockNr, which also reads the
    /// directions of its signals into descrs), kind in a TIA project (blockType).
    /// </summary>
    internal class S7Symbol
    {
        private readonly iocayy block;
        public readonly ArrayList descrs = new ArrayList();
        private bool descrsRead;

        public S7Symbol(iocayy block)
        {
            this.block = block;
        }

        public string Name
        {
            get { return block.Name; }
        }

        public int blockType
        {
            get { return block.iocc; }
        }

        /// <summary>The block number (0 or less: none); the first call reads the signals' directions into descrs.</summary>
        public int dataBlockNr()
        {
            if (!descrsRead)
            {
                descrsRead = true;
                foreach (iocayz signal in block.iocdw)
                    descrs.Add(new S7IODescriptor(signal.Direction == "O" ? 1 : 0));
            }
            return block.ioca();
        }

        /// <summary>Every signal of the block is an input.</summary>
        public bool isInput()
        {
            foreach (S7IODescriptor descr in descrs)
                if (descr.ioType != 0)
                    return false;
            return true;
        }
    }

    /// <summary>The direction of a block's signal: ioType 0 an input, 1 an output.</summary>
    internal class S7IODescriptor
    {
        public S7IODescriptor(int ioType)
        {
            this.ioType = ioType;
        }

        public readonly int ioType;
    }
}

namespace qualelia.Controls
{
    /// <summary>The image combo the S7 symbol picker derives from: AdjustItems fits the drop-down to the entries.</summary>
    public class S7SymbolSelectorComboBox : ImageComboBox
    {
        protected virtual void AdjustItems()
        {
            UpdateDropDownWidth();
        }
    }

    /// <summary>The images of the S7 symbol picker (blank placeholders), a new list for each picker, which disposes it.</summary>
    public static class CImageList
    {
        public const int iS7Symbol = 0, iSplitter = 1, iDatablock = 2, iInput = 3, iOutput = 4;

        public static ImageList instance()
        {
            ImageList list = new ImageList();
            list.ImageSize = new Size(16, 16);
            for (int i = 0; i <= iOutput; i++)
                list.Images.Add(new Bitmap(16, 16));
            return list;
        }
    }
}
