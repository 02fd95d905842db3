using System.Collections;
using qualelia.IoConfiguration;

/// <summary>
/// Link information panel of a fibre-optic module's diagnostics page (the link info and the link
/// statistics panels): adds its diagnose requests for the module and takes the answers.
/// </summary>
public interface iomiz
{
    void iooq(iocxh module, ArrayList requests);

    void ioor(object[] results);
}
