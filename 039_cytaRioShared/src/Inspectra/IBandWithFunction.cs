/*
 * Exposes which analog signal function a band evaluates.
 */
using System.Reflection;

namespace cytaRio.Shared.Inspectra
{
    [Obfuscation]
    public interface IBandWithFunction
    {
        InspectraAnalogSignalFunction Function { get; }
    }
}
