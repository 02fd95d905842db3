/// <summary>State of an event book shown by the event book control.</summary>
public enum iocuu
{
    iomaam = 0,
    iomaan = 1,
    iomaao = 2,
    iomaap = 3,
    iomaaq = 4,
}
