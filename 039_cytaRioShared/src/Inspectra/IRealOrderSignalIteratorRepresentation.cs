/*
 * Pairs a numeric value with the Guid of the signal it belongs to.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace cytaRio.Shared.Inspectra
{
    public interface IRealOrderSignalIteratorRepresentation
    {
        double Value { get; }
        Guid Signal { get; }
    }

}
