/// <summary>The M1 address books as the M1 pages reach them: ioma is the manager's one instance (M1AddressBookManager).</summary>
internal static class iomals
{
    public static M1AddressBookManager ioma => M1AddressBookManager.Instance;
}
