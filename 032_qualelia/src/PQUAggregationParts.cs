using System;
using System.Collections.Generic;
using System.Linq;
using cytaRio.Shared.PQU;

namespace cytaRio.Shared.PQU
{
    // What the PQU aggregation page reads of an item: its signals, inputs and state.
    public partial class PQUInformation
    {
        /// <summary>The item's signals (aggregations, flicker signals) as the page's grids show them.</summary>
        public List<IOManager.SignalWrapperBase> Signals { get; } = new List<IOManager.SignalWrapperBase>();

        /// <summary>The inputs (voltages, currents) the item computes from.</summary>
        public List<PQUInput> ActiveInputs { get; } = new List<PQUInput>();

        /// <summary>The item is fixed by its unit and cannot be edited.</summary>
        public bool IsReadOnly { get; set; }

        /// <summary>The item's configuration carries metadata (the grids show the Metadata column).</summary>
        public bool MetadataConfig { get; set; }

        public bool IsMetadataConfig() => MetadataConfig;

        /// <summary>The item's inputs: the voltages and/or the currents.</summary>
        public PQUInput[] GetActiveInputs(bool voltages, bool currents) =>
            ActiveInputs.Where(i => PQUInputs.IsVoltage(i) ? voltages : currents).ToArray();
    }

    /// <summary>The flicker aggregation of a PQU unit (its flicker signals, FlickerInput).</summary>
    public class PQUFlickerInformation : PQUAggregationInformation
    {
        public PQUInput FlickerInput { get; set; }
    }

    /// <summary>The aggregations of a PQU unit: the parent of each aggregation (PQUAggregationInformation.Parent).</summary>
    public class PQUAggregationManager
    {
        public List<PQUAggregationInformation> Aggregations { get; } = new List<PQUAggregationInformation>();
    }

    /// <summary>
    /// The parameter vector of an aggregation in parameter mode: Capacity parameters (orders 0 to
    /// Capacity - 1, the number the page's order check names). The harmonics, which take an order, need it.
    /// </summary>
    public static class PQUParameterVector
    {
        public const int Capacity = 10;

        public static bool NeedsParameterMode(PQUAnalogSignalFunction function) =>
            function == PQUAnalogSignalFunction.HarmonicsVoltageRelative || function == PQUAnalogSignalFunction.HarmonicsCurrentRelative;
    }

    /// <summary>The counting functions (PQUAnalogSignalFunction holds none).</summary>
    public static class PQUCounterFunctions
    {
        public static bool IsCounter(PQUAnalogSignalFunction function) => false;
    }

    /// <summary>The flicker functions (PQUAnalogSignalFunction holds none; flicker signals are the flicker aggregation's).</summary>
    public static class PQUFlickerFunctions
    {
        public static bool IsFlicker(PQUAnalogSignalFunction function) => false;
    }
}

namespace IOManager
{
    /// <summary>A signal row of a PQU grid: its name, activity and unit; a disabled one can't be switched on.</summary>
    public class SignalWrapperBase
    {
        public string Name { get; set; }
        public bool Active { get; set; }
        public string Unit { get; set; }
        [System.ComponentModel.Browsable(false)]
        public bool Disabled { get; set; }
    }

    /// <summary>
    /// A signal of an aggregation: the input and function it aggregates, its order (harmonics), the
    /// standard signal group that fixes it (Unknown: none) and, for a flicker signal, its index (else -1).
    /// </summary>
    public class PQUAggregationWrapper : SignalWrapperBase
    {
        public PQUInputWrapper PQUInputWrapper { get; set; }
        public PQUFunctionWrapper PQUFunctionWrapper { get; set; }
        public int Order { get; set; }
        [System.ComponentModel.Browsable(false)]
        public PQUStandardSignalGroup StandardSignalGroup { get; set; } = PQUStandardSignalGroup.Unknown;
        [System.ComponentModel.Browsable(false)]
        public int FlickerIndex { get; set; } = -1;

        /// <summary>The functions a signal can take; without None (which stands for no function) when selectable.</summary>
        public static List<PQUAnalogSignalFunction> GetAnalogSignalFunctions(bool selectable) =>
            Enum.GetValues(typeof(PQUAnalogSignalFunction)).Cast<PQUAnalogSignalFunction>()
                .Where(f => !selectable || f != PQUAnalogSignalFunction.None).ToList();
    }

    /// <summary>An input of an item as its combo box lists it (by name), in the order of the inputs.</summary>
    public class PQUInputWrapper
    {
        public PQUInputWrapper(PQUInput input, PQUInformation item)
        {
            Input = input;
            Item = item;
        }

        public PQUInput Input { get; }
        public PQUInformation Item { get; }

        public override string ToString() => Input.ToString();

        public static int Compare(PQUInputWrapper a, PQUInputWrapper b) => a.Input.CompareTo(b.Input);
    }

    /// <summary>A function of an item as its combo box lists it (by name), None first.</summary>
    public class PQUFunctionWrapper
    {
        public PQUFunctionWrapper(PQUAnalogSignalFunction function, PQUInformation item)
        {
            Function = function;
            Item = item;
        }

        public PQUAnalogSignalFunction Function { get; }
        public PQUInformation Item { get; }

        public override string ToString() => Function.ToString();

        public static int Compare(PQUFunctionWrapper a, PQUFunctionWrapper b) => a.Function.CompareTo(b.Function);
    }
}
