using qualelia;

// The status box under the name the FOB PlusControl link page calls it by (QualeliaMessageForm).
public partial class iomaq
{
    /// <summary>The same as ioma(type, message, overwrite): a report of the running connection test.</summary>
    public void AddDiagMessage(qualeliaMessageType type, string message, bool overwrite)
    {
        ioma(type, message, overwrite);
    }
}
