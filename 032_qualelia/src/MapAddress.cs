/// <summary>An OPC item of a module address: the item name the server reads and its type.</summary>
public class MapAddress
{
    public string ItemName { get; set; } = "";

    public int Type { get; set; }
}
