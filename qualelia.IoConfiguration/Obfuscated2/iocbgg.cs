// Kind of the channels of a bus terminal: analog (iocj), digital (iock).
public enum iocbgg
{
    Digital = 0,
    iocj = 1,
    iock = 2,
}
