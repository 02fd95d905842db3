using System.Collections.Generic;

/// <summary>
/// Owner of the controller symbol picker (iomadt): says whether arrays may be picked (iomv) and
/// which CPU the symbols come from (iomu), and takes the picked symbols (iooj).
/// </summary>
public interface iomij
{
    bool iomv { get; }

    string iomu { get; }

    void iooj(List<iocayz> symbols);
}
