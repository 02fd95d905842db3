using cytaRio.Shared.PQU;
using qualelia.IoConfiguration;

/// <summary>
/// Switching the channels of a PQU spectrum sub-module (iocawo) on or off as the spectrum page's
/// Harmonics and Interharmonics menus do: ioca(enable, even, odd) switches the harmonic channels
/// (a harmonic function, HarmonicsVoltageRelative or HarmonicsCurrentRelative) of even and/or odd
/// order; ioca(enable) switches the interharmonic channels (the spectrum's channels with an order
/// whose function is no harmonic function).
/// </summary>
public static class iocawoHarmonics
{
    public static void ioca(this iocawo module, bool enable, bool even, bool odd)
    {
        foreach (iocbap signal in module.iocj(iocahb.All, true))
        {
            iocawd channel = signal as iocawd;
            if (channel == null || channel.Order < 0 || !IsHarmonic(channel.iohp))
                continue;
            if (channel.Order % 2 == 0 ? even : odd)
                channel.Active = enable;
        }
    }

    public static void ioca(this iocawo module, bool enable)
    {
        foreach (iocbap signal in module.iocj(iocahb.All, true))
        {
            iocawd channel = signal as iocawd;
            if (channel != null && channel.Order >= 0 && !IsHarmonic(channel.iohp))
                channel.Active = enable;
        }
    }

    static bool IsHarmonic(PQUAnalogSignalFunction function)
    {
        return function == PQUAnalogSignalFunction.HarmonicsVoltageRelative || function == PQUAnalogSignalFunction.HarmonicsCurrentRelative;
    }
}
