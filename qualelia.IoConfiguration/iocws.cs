// The diagnostic request of a fibre-optic flex device: its link (Link, Link2) or the device (iocwt).
public enum iocws
{
    iocwt = 0,
    Link = 1,
    Link2 = 2,
}
