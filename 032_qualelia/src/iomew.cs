/// <summary>PQU page that a wiring editor tells about a new choice (iomb), so it shows the changed wiring.</summary>
public interface iomew
{
    void iomb();
}
