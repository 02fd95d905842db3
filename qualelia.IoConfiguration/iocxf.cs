// Register layouts of the digital I/O boards.
public enum iocxf
{
    effy_mix_32di10do8_12di10do8 = 0,
    effy_std_di32do32 = 1,
    IDR__32_bits = 2,
    IDR__32_bits_with_user_shadow_registers = 3,
}
