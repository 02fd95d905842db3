/// <summary>Address of a DP slave: the bus (master) it is on, its number, and what the sender attaches.</summary>
public class iomakr
{
    public iomakr(int master, int slave, object tag)
    {
        this.ioma = master;
        this.iomb = slave;
        this.iomc = tag;
    }

    public int ioma { get; }

    public int iomb { get; }

    public object iomc { get; }

    public override string ToString()
    {
        return this.ioma + "/" + this.iomb;
    }
}
