// Kind of the channels of a bus terminal: analog (iocj), digital (iock, read as Digital too), special (Special).
public enum iocbgg
{
    Special = 0,
    iocj = 1,
    iock = 2,
    Digital = iock,
}
