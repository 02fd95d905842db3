/// <summary>Raw memory helpers for the driver's memory regions.</summary>
public static unsafe class iocaq
{
    /// <summary>Copies count bytes from source to target.</summary>
    public static void ioca(byte* source, byte* target, int count)
    {
        for (int i = 0; i < count; i++)
            target[i] = source[i];
    }

    /// <summary>Writes the low byte of value to target.</summary>
    public static void ioca(byte* target, int value)
    {
        *target = (byte)value;
    }
}
