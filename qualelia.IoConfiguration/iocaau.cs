// Kind of the object a signal group is linked to (iocaav.ioca).
public enum iocaau
{
    Device = 0,
    iocc = 1,
    iocd = 2,
    ioce = 3,
    iocf = 4,
    iocg = 5,
    iocj = 6,
}
