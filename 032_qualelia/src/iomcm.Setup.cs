using System;
using qualelia.IoConfiguration;

// The column layout of a signal grid (iomcm) set up from column descriptors (CGridColumnDescriptor,
// the readable form of its columns iocbbi), as the EtherCAT form of the Dig512 grid does.
public partial class iomcm
{
    public void Setup(CGridColumnDescriptor[] columns)
    {
        ioma(Array.ConvertAll(columns, c => new iocbbi(c.FieldName, c.CaptionKey, c.EditType, c.WidthRatio)));
    }
}
