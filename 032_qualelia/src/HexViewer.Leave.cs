// The page showing the hex viewer is left (or its memory area changed): the write dialog, a
// window of its own, is closed with it.
public partial class HexViewer
{
    public void iomac()
    {
        if (this.writeForm != null)
            this.writeForm.Close();
    }
}
