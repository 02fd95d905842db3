/// <summary>
/// An OPC module of an inspection system: its first four binary items are reserved for the
/// temperatures the server reports (tags "{$PDA_...}"), which can't be edited or removed.
/// </summary>
public class ModuleInspection : iocamj
{
}
