/// <summary>The I/O manager's texts (iomf) under the name the DTBox request page reads them by: IoManStrings.ioMan.GetString(key).</summary>
internal class IoManStrings
{
    public static readonly IoManStrings ioMan = new IoManStrings();

    public string GetString(string key) => iomf.ioma(key);
}
