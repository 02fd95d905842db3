// The rest of the X-Pact address book manager iomtt (iomtq.cs): ioma is its one instance under the short
// name, ioca() makes the next use read the books again (the I/O manager's window does it when it closes).
internal partial class iomtt
{
    public static iomtt ioma => Instance;

    public void ioca()
    {
        m_allLoaded = false;
    }
}
