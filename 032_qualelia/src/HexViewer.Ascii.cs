// The hex viewer's text column: one character per byte, a dot for bytes that don't print.
public partial class HexViewer
{
    private string iomk(byte[] bytes)
    {
        char[] text = new char[bytes.Length];
        for (int i = 0; i < bytes.Length; i++)
            text[i] = bytes[i] >= 0x20 && bytes[i] < 0x7F ? (char)bytes[i] : '.';
        return new string(text);
    }
}
