/// <summary>The icon a LabelWithHeader shows in front of its header (the system icon of that name).</summary>
public enum InfoIconType
{
    Information,
    Application,
    Error,
    Question,
    Warning
}
