/// <summary>
/// The I/O manager's text lookup (ResourceHelper) under the name pages call it by, also as
/// global::ResourceStrings (the Sinamics interface page), which needs a class, not an alias.
/// </summary>
internal sealed class ResourceStrings : ResourceHelper
{
}
