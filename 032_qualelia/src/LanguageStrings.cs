/// <summary>
/// The I/O manager's text lookup (ResourceHelper) under the name some pages call it by; a class, not an
/// alias, because the OPC UA client diagnose grid names it as global::LanguageStrings.
/// </summary>
internal sealed class LanguageStrings : ResourceHelper
{
}
