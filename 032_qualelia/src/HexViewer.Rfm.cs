// The hex viewer's members under the short names the reflective memory page (iomla) calls: iomat puts read
// memory into the shown data (ReplaceData), iomc is the first address shown (FirstVisibleAddress).
public partial class HexViewer
{
    public void iomat(byte[] source, int sourceOffset, int count, int targetOffset, int minAddress) => ReplaceData(source, sourceOffset, count, targetOffset, minAddress);

    public int iomc => FirstVisibleAddress;
}
