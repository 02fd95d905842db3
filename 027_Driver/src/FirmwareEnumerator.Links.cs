using qualelia.Driver;
using qualelia.IoConfiguration;

// Firmware information of a link: its register block holds the firmware identity string at 0 and the
// bootstrap identity at 128 (as in the board's identity area read by FirmwareLoader.ReadBlocks).
public partial class FirmwareEnumerator
{
    private const int IdentLength = 128;
    /// <summary>Command word of the link control block, relative to the link's offset slot.</summary>
    private const int CommandBase = 0x200;
    private const short ResetCommand = 0x20;

    protected unsafe CPrmFWInfo lx(PhysId link)
    {
        byte* block = (byte*)GetLinkPointer(link);
        if (block == null)
            return null;
        CPrmFWInfo info = new CPrmFWInfo();
        info.CpuNr = link.LinkNr;
        info.Firmware = Ident(block);
        info.Bootstrap = Ident(block + IdentLength);
        info.Type = info.Target;
        info.Valid = info.Firmware.Length > 0;
        return info;
    }

    private static unsafe string Ident(byte* text)
    {
        int length = 0;
        while (length < IdentLength && text[length] != 0 && text[length] != 0xFF)
            length++;
        return new string((sbyte*)text, 0, length).Trim();
    }

    /// <summary>Writes the reset command (or, with start set, its release) to the link's command word.</summary>
    protected unsafe void drva(LinkControlBlock* block, int offset, bool start)
    {
        short* command = (short*)((byte*)block + CommandBase + offset * 2);
        *command = start ? (short)0 : ResetCommand;
    }
}
