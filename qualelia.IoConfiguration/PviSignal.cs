/// <summary>
/// A signal of a PVI module: addressed by a PVI variable of the CPU (iocbah: the variable's symbol is the signal's
/// source), as the readable PVI module page reads the module's signals (IoSignal): the value a diagnose answer
/// brings is taken at an offset, a digital signal's bit given by the mask LinkedValue.
/// </summary>
public class PviSignal : iocbah, qualelia.IoSignal
{
    private int linkedValue;

    qualelia.IoConfiguration.Sinumerik.NckVariable qualelia.IoSignal.Variable { get { return null; } }

    int qualelia.IoSignal.LinkedValue
    {
        get { return linkedValue; }
        set { linkedValue = value; }
    }

    void qualelia.IoSignal.SetValue(byte[] data, int offset)
    {
        if (!Digital)
        {
            SetCurrentValue(data, offset);
            return;
        }
        if (data == null || offset < 0 || offset >= data.Length)
            CurrentValue = null;
        else
            CurrentValue = (data[offset] & linkedValue) != 0 ? 1 : 0;
    }

    /// <summary>A PVI signal has no answer of its own from the server: no error.</summary>
    string qualelia.IoSignal.ErrorDescription { get { return ""; } }
}
