/*
 * Small result capabilities: a result that exposes its input data as a whole and as first and last
 * entries, one that returns a value per analog signal function, and one with a settable 64-bit
 * XStart.
 */
using qualelia.Expressions.Functions;
using System;
using System.Diagnostics.CodeAnalysis;

namespace cytaRio.Shared.Inspectra
{
    public interface IResultWithInput
    {
        CInputWithTimeParameters[] InputData { get; }
        CInputWithTimeParameters LastInputData { get; }
        CInputWithTimeParameters FirstInputData { get; }
    }

    public interface IResultWithFunctionValues
    {
        double GetValue(InspectraAnalogSignalFunction f);
    }


    public interface IResultWithStart
    {
        Int64 XStart { get; set; }
    }
}
