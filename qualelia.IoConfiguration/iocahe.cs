using qualelia.IoConfiguration;

/// <summary>
/// Something module links can be assigned to (an interface, a sum calculation element, one index
/// of a module): which module types it takes (iocaa), whether a link fits (iocab, else the reason),
/// assigning (iocac) and releasing (iocad) a link.
/// </summary>
public interface iocahe
{
    ModuleType[] iocaa();
    bool iocab(iocals link, ref string message);
    bool iocac(iocals link);
    bool iocad(iocals link);
}
