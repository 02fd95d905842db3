using qualelia.IoConfiguration;

/// <summary>
/// Column of a signal grid: the signal property shown (ioca), the caption text key (iocb), how
/// the cell is edited (iocc) and the column's share of the grid width (iocd, 0..1).
/// </summary>
public class iocbbi
{
    public readonly string ioca;
    public readonly string iocb;
    public readonly GridEditType iocc;
    public readonly float iocd;

    public iocbbi(string property, string caption, GridEditType editType, float width)
    {
        ioca = property;
        iocb = caption;
        iocc = editType;
        iocd = width;
    }
}
