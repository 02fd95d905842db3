/// <summary>
/// Methods callers invoke under the name of the one-instance property of the same class (iomaaa.ioma, iomads.ioma): as extension methods a call finds them while a read finds the property.
/// </summary>
internal static class AddressBookCalls
{
    /// <summary>The next use reads the PlusControl address books again.</summary>
    public static void ioma(this iomaaa books)
    {
        books.books.Clear();
    }

    /// <summary>The next use reads the S7 symbols again.</summary>
    public static void ioma(this iomads books)
    {
        books.iocc();
    }

    /// <summary>Generates the S7 address books of one CPU again (S7AdbClientBase.UpdateAddressbook22).</summary>
    public static bool ioma(this iomads books, S7Cpu cpu)
    {
        return books.UpdateAddressbook22(cpu);
    }
}
