using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

internal partial class CHwConfig
{
    /// <summary>The DP systems read, ordered by number.</summary>
    public List<CDPSystem> Systems
    {
        get
        {
            systems.Sort();
            return systems;
        }
    }
}

internal partial class CDPSlave
{
    /// <summary>
    /// Reads the slots of this slave: "DPSUBSYSTEM s, DPADDRESS a, SLOT n, mlfb, name" lines, each followed by
    /// a BEGIN ... END section with LOCAL_IN_ADDRESSES / LOCAL_OUT_ADDRESSES ("ADDRESS start, 0, length, ...")
    /// and "SYMBOL I|Q, channel, name, comment" lines. Returns the first DPSUBSYSTEM line of another slave, or
    /// null at end of file.
    /// </summary>
    public string Parse(StreamReader reader, string sysPart, string addrPart)
    {
        string line = reader.ReadLine();
        CSlot slot = null;
        bool output = false;
        while (line != null)
        {
            string trimmed = line.Trim();
            if (line.StartsWith("DPSUBSYSTEM"))
            {
                List<string> parts = CHwConfig.SplitLine(line);
                if (parts[0] != sysPart || parts.Count < 2 || parts[1] != addrPart)
                    break;
                if (slot != null)
                    slot.AddTo(this);
                slot = null;
                if (parts.Count >= 5 && parts[2].StartsWith("SLOT"))
                    slot = new CSlot(CHwConfig.GetNumberAtEnd(parts[2]), parts[3], parts[4]);
            }
            else if (slot != null)
            {
                if (trimmed.StartsWith("LOCAL_IN_ADDRESSES"))
                    output = false;
                else if (trimmed.StartsWith("LOCAL_OUT_ADDRESSES"))
                    output = true;
                else if (trimmed.StartsWith("ADDRESS"))
                {
                    List<string> parts = CHwConfig.SplitLine(trimmed.Substring("ADDRESS".Length));
                    int start, length;
                    if (parts.Count >= 3 && int.TryParse(parts[0], out start) && int.TryParse(parts[2], out length))
                        slot.Ranges.Add(new int[] { output ? 1 : 0, start, length });
                }
                else if (trimmed.StartsWith("SYMBOL"))
                {
                    List<string> parts = CHwConfig.SplitLine(trimmed.Substring("SYMBOL".Length));
                    int channel;
                    if (parts.Count >= 3 && int.TryParse(parts[1], out channel))
                        slot.Symbols[parts[0].Trim().ToUpperInvariant() + channel.ToString(CultureInfo.InvariantCulture)] =
                            new string[] { parts[2], parts.Count > 3 ? parts[3] : "" };
                }
            }
            line = reader.ReadLine();
        }
        if (slot != null)
            slot.AddTo(this);
        return line;
    }

    /// <summary>A slot being read: its address ranges (output flag, start, length) and its channel symbols.</summary>
    sealed class CSlot
    {
        readonly int nr;
        readonly string mlfb, name;
        public readonly List<int[]> Ranges = new List<int[]>();
        public readonly Dictionary<string, string[]> Symbols = new Dictionary<string, string[]>();

        public CSlot(int nr, string mlfb, string name)
        {
            this.nr = nr;
            this.mlfb = mlfb;
            this.name = name;
        }

        /// <summary>
        /// Adds the slot as a block of signals: a bit per channel for digital modules (6ES7 32x, or as the
        /// S7ADB_HW.txt exceptions say), a word per channel otherwise. A channel's symbol name is looked up
        /// in the program's symbol table for its operand, type and comment.
        /// </summary>
        public unsafe void AddTo(CDPSlave slave)
        {
            CDPSlotInfo info = CHwConfig.GetSlotInfo(mlfb);
            bool digital = info != null ? info.IsDigital : mlfb.Replace(" ", "").ToUpperInvariant().StartsWith("6ES732");
            CDPBlock block = new CDPBlock(name, nr.ToString(CultureInfo.InvariantCulture));
            foreach (int[] range in Ranges)
            {
                bool output = range[0] != 0;
                int length = info == null ? range[2] : (output ? info.OutputSize : info.InputSize);
                string area = output ? "Q" : "I";
                int channels = digital ? length * 8 : length / 2;
                for (int ch = 0; ch < channels; ch++)
                {
                    int address = digital ? range[1] * 8 + ch : range[1] + ch * 2;
                    string operand = digital ? string.Format("{0} {1}.{2}", area, address / 8, address % 8) : string.Format("{0}W {1}", area, address);
                    string[] symbol;
                    Symbols.TryGetValue(area + ch.ToString(CultureInfo.InvariantCulture), out symbol);
                    string signalName = symbol != null ? symbol[0] : operand;
                    string comment = symbol != null ? symbol[1] : "";

                    S_CONN conn = new S_CONN();
                    if (symbol != null && CHwConfig.FindSymbol(signalName, &conn))
                    {
                        string symComment = new string((sbyte*)conn.Comment);
                        block.Signals.Add(new CDPSignal(signalName, symComment.Length > 0 ? symComment : comment,
                            (sbyte*)conn.Address, conn.Type, !output, address));
                        NativeMethods.FreeConnectionStrings(&conn);
                    }
                    else
                    {
                        IntPtr text = Marshal.StringToHGlobalAnsi(operand);
                        block.Signals.Add(new CDPSignal(signalName, comment, (sbyte*)text, digital ? 0 : 4, !output, address));
                        Marshal.FreeHGlobal(text);
                    }
                }
            }
            slave.Blocks.Add(block);
        }
    }
}
