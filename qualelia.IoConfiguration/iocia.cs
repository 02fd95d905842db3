// Direction of an SSI interface's links.
public enum iocia
{
    iolu = 0,
    ioma = 1,
    Output = 2,
}
