using System;
using System.Collections.Generic;
using qualelia.IoConfiguration;

/// <summary>
/// The e-mail interface: its accounts (ioca), the fields its messages may insert (iocb) and the
/// GUID of the default account (iocc).
/// </summary>
public class iocto : iocarg
{
    public iocto(iocagx config, PhysId id) : base(config, id, 0, 0) { }

    public new List<CEmailAccountSettings> ioca { get; } = new List<CEmailAccountSettings>();
    public new List<EmailField> iocb { get; } = new List<EmailField>();
    public new Guid iocc { get; set; }
}
