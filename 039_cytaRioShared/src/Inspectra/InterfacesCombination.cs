/*
 * Lists the result sources a combination can draw on, optionally including process conditions, and
 * exposes an event mode with a read-only flag.
 */
using qualelia.Expressions.Functions;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace cytaRio.Shared.Inspectra
{
    public interface IAvailableInputs
    {
        List<IAvailableResults> GetInputElements(bool includeProcessCondAsInput);
    }

    public interface IEventModeGetter
    {
        InspectraEventMode EventMode { get; }
        bool IsReadOnly { get; }
    }
}
