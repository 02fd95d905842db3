using cytaRio.Shared.PQU;
using qualelia.IoConfiguration;

// Power quality (PQU) limit profiles and the spectrum module's editing hooks.

/// <summary>
/// A limit profile of the PQU: its type (iocl), whether it is predefined and so can't be changed
/// (iocm) and its THD limit (iocn; null when the profile has none).
/// </summary>
public class iocavq
{
    public PQULimitProfileType iocl { get; set; }
    public bool iocm { get; set; }
    public LimitValue iocn { get; set; }

    /// <summary>A limit of a profile: its value (iock; -1: no limit).</summary>
    public class LimitValue
    {
        public double iock { get; set; } = -1;
    }
}

/// <summary>The settings of a PQU spectrum module as the property grid shows them; editing them opens the module's dialog (iocaun).</summary>
public class iocawn { }

/// <summary>Edits the settings of a PQU spectrum module (opens its dialog) and gives back the value to store.</summary>
public interface iocaun
{
    iocawn ionk(iocawn a);
}

/// <summary>An entry of the function list of a PQU channel: the function of the channel's unit (iocavw).</summary>
public class iocawb
{
    public iocawb(PQUAnalogSignalFunction function, iocavw unit)
    {
        Function = function;
        Unit = unit;
    }

    public PQUAnalogSignalFunction Function { get; private set; }
    public iocavw Unit { get; private set; }

    public override string ToString() { return Function.ToString(); }

    public override bool Equals(object obj)
    {
        iocawb other = obj as iocawb;
        return other != null ? other.Function == Function : obj is PQUAnalogSignalFunction && (PQUAnalogSignalFunction)obj == Function;
    }

    public override int GetHashCode() { return Function.GetHashCode(); }
}
