using System.Collections.Generic;
using System.Linq;
using qualelia.IoConfiguration;

/// <summary>
/// One of the 8 positions on the client link of a current-loop unit (iomb: that ioczw link), shown
/// as a "Link n" node: the node's image (iomc: the unit's module image) and the client links of
/// other modules connected at this position (iomd: those whose address names the position).
/// </summary>
public class iomhm
{
    readonly int position;

    public iomhm(int position, ioczw link)
    {
        this.position = position;
        this.iomb = link;
    }

    public ioczw iomb { get; private set; }

    public int iomc
    {
        get
        {
            iocalv unit = ((iocals)this.iomb)?.ioca;
            return unit != null ? unit.iocv : 0;
        }
    }

    public IEnumerable<iocals> iomd
    {
        get
        {
            if (this.iomb == null)
                return Enumerable.Empty<iocals>();
            return this.iomb.ioca.Where(client => client.iocj.Position == this.position);
        }
    }
}
