using System.Collections.Generic;
using System.Linq;
using cytaRio.Shared.PQU;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>A table of I/O items a signal grid can show (FillData).</summary>
    public class IoArray
    {
    }

    /// <summary>The data type a grid's request forces on its items (Default: the items' own).</summary>
    public enum DataTypes
    {
        Default,
    }

    /// <summary>The item browsers' base: DataItemProperty is an item a grid shows.</summary>
    public class IoItemBrowserBase
    {
        public class DataItemProperty
        {
        }
    }
}

namespace qualelia.Client.IOManager
{
    /// <summary>A column a page gives its signal grid: field, caption, editor, width share (0: hidden), editable, the group field.</summary>
    public class DataGridViewColumn
    {
        public DataGridViewColumn(string fieldName, string caption, GridEditType editType, float colwidth = 0, bool IsGroupField = false)
        {
            FieldName = fieldName;
            Caption = caption;
            EditType = editType;
            ColumnWidth = colwidth;
            this.IsGroupField = IsGroupField;
        }

        public string FieldName { get; }
        public string Caption { get; }
        public GridEditType EditType { get; }
        public float ColumnWidth { get; }
        public bool Editable { get; set; } = true;
        public bool IsGroupField { get; set; }
    }
}

/// <summary>The signal grid is about to show a table: the handler adds its columns to Parent.</summary>
public class PdaSignalGridItemChangedEventArgs : System.EventArgs
{
    public PdaSignalGridItemChangedEventArgs(z parent) { Parent = parent; }
    public z Parent { get; }
}

/// <summary>An item of the signal grid was changed in the column Action.</summary>
public class PdaSignalGridItemActionEventArgs : System.EventArgs
{
    public PdaSignalGridItemActionEventArgs(string action, object item) { Action = action; Item = item; }
    public string Action { get; }
    public object Item { get; }
}

namespace cytaRio.Shared.PQU
{
    /// <summary>A PQU device: its standards configuration.</summary>
    public class PQUDevice
    {
        public PQUStandardConfiguration PQUConfiguration { get; set; } = new PQUStandardConfiguration();
    }

    /// <summary>
    /// What the device answered for a standard: whether its inputs suffice (Valid), how many inputs it requires
    /// and has, how many signals are mandatory and how many of those it has.
    /// </summary>
    public class PQUStandardCompliance
    {
        public bool Valid { get; set; }
        public int RequiredInputs { get; set; }
        public int TotalInputs { get; set; }
        public int MandatorySignals { get; set; }
        public int TotalMandatorySignals { get; set; }
    }

    /// <summary>
    /// The standards configuration of a PQU device: its signals (one row per standard they belong to) and, per
    /// standard, the compliance the device answered (the rules are the device's; none answered: not valid, no inputs).
    /// </summary>
    public class PQUStandardConfiguration : qualelia.Client.IoArray
    {
        public List<PQUStandardIOWrapper> Signals { get; } = new List<PQUStandardIOWrapper>();
        public Dictionary<PQUStandard, PQUStandardCompliance> Compliance { get; } = new Dictionary<PQUStandard, PQUStandardCompliance>();

        PQUStandardCompliance Of(PQUStandard standard) =>
            Compliance.TryGetValue(standard, out PQUStandardCompliance c) ? c : new PQUStandardCompliance();

        public bool ValidInputForChosenStandard(PQUStandard standard, ref int requiredInput, ref int totalInput)
        {
            PQUStandardCompliance c = Of(standard);
            requiredInput = c.RequiredInputs;
            totalInput = c.TotalInputs;
            return c.Valid;
        }

        public void GetMandatoryForChosenStandard(PQUStandard standard, ref int mandatoryInput, ref int totalMandatoryInput)
        {
            PQUStandardCompliance c = Of(standard);
            mandatoryInput = c.MandatorySignals;
            totalMandatoryInput = c.TotalMandatorySignals;
        }

        public List<PQUStandardIOWrapper> GetSignals(PQUStandard standard) => Signals.Where(s => s.Standard == standard).ToList();
    }

    /// <summary>A signal of a standard as the standard page lists it, grouped by its signal group.</summary>
    public class PQUStandardIOWrapper : qualelia.Client.IoItemBrowserBase.DataItemProperty
    {
        public PQUStandard Standard { get; set; }
        public qualelia.SignalId Id { get; set; }
        public string Name { get; set; } = "";
        public string NameWithoutPrefixWithSignalId => Name + " (" + Id + ")";
        public PQUAnalogSignalFunction Function { get; set; }
        public string PQUFunctionWrapper => Function.ToString();
        public PQUInput Input { get; set; }
        public string PQUInputWrapper => Input.ToString();
        public int Order { get; set; }
        public PQUAggregationIntervalType AggregationInterval { get; set; }
        public string AggregationIntervalString => AggregationInterval.ToString();
        public PQUStandardSignalGroup SignalGroup { get; set; }
        public string SignalGroupSortString => ((int)SignalGroup).ToString("D2") + " " + SignalGroup;
        public bool Active { get; set; }
        /// <summary>The signal can't be switched (the standard fixes it).</summary>
        public bool Disabled { get; set; }
        /// <summary>The signal is one the user may switch on or off.</summary>
        public bool Configurable => !Disabled;
    }

    /// <summary>Kinds of functions of a standard's signals.</summary>
    public static class PQUStandardSignalHelper
    {
        /// <summary>A quantity of an input itself, which takes no order (every function but the harmonics).</summary>
        public static bool IsInputFunction(PQUAnalogSignalFunction function) => !qualelia.Client.PQUFunctions.IsHarmonic(function);
    }
}
