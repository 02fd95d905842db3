/// <summary>Row of an analog signal of a Wago coupler in eco mode (reached over Ethernet).</summary>
public class MapSignalEthernetGrid : iocbkk
{
    /// <summary>Index of the terminal module a group row stands for (its bus position; -1: none).</summary>
    public static int GetModuleIndex(object groupRow)
    {
        return groupRow is ushort ? (ushort)groupRow : -1;
    }
}
