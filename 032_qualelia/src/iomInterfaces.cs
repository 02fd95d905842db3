using System.Collections;

/// <summary>Editor panel of the I/O manager: loads its data (with a context) and stores the edits back.</summary>
public interface iomid
{
    void iomax(object data, object context);
    void iomay();
}

/// <summary>Panel that shows diagnose results: gets the provider, then receives each answer.</summary>
public interface iomih
{
    void ionl(qualelia.IDiagnoseProvider provider);
    void iomac(string name, int id, object[] results);
}

/// <summary>Panel that is told when its page is shown again.</summary>
public interface iomii
{
    void iombb();
}

/// <summary>Editor panel of an archiver level: loads its configuration and stores the edits back.</summary>
public interface iomeg
{
    void iomax(object data);
    void iomay();
}

/// <summary>Main window of the I/O manager as its tree node handlers see it.</summary>
public interface iomie
{
    /// <summary>Cache of controls shared by the node handlers, by key.</summary>
    Hashtable iomt { get; }
}

/// <summary>State a tree node shows: licensed, read only, unlicensed, limited, not available.</summary>
public enum iomx
{
    ioma,
    iomb,
    iomc,
    iomd,
    iome
}
