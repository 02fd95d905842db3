/*
 * Wraps a MarkerDefinition as one grid row. Every value property reads and writes straight through
 * to the wrapped object, so an edit in the grid changes that definition. The three EnumWithName
 * properties pair an enum value with a display name from the optional retrievers. When a retriever
 * is null or returns null, they fall back to the enum's ToString. Their setters ignore null and
 * keep the previous value. The parameterless constructor leaves both retrievers null, so raw enum
 * names show until they are set.
 */
using System.Drawing;
using qualelia.View.Utility;

namespace qualelia.View.FFT.Dialogs
{
    /// <summary>
    /// A row of the local marker grid: the marker definition's values by the grid's field names, the
    /// enum columns (mode, order unit, sideband unit) as EnumWithName so the grid shows their names.
    /// </summary>
    public class MarkerDefinitionForView
    {
        /// <summary>
        /// There is no separate retriever for the sideband unit; UnitName serves both unit columns
        /// with OrderUnitValueRetriever, since both are OrderUnit values.
        /// </summary>
        public MarkerDefinitionForView(MarkerDefinition markerDefinition, EnumNameRetriever<MarkerHarmonicsMode> modeValueRetriever, EnumNameRetriever<OrderUnit> orderUnitValueRetriever)
        {
            // All pass-through setters below write into this object, so the row and whoever else
            // holds it see the same changes.
            MarkerDefinition = markerDefinition;
            ModeValueRetriever = modeValueRetriever;
            OrderUnitValueRetriever = orderUnitValueRetriever;
        }

        /// <summary>Rows added by the grid start empty; InitNewRow sets the definition and retrievers.</summary>
        public MarkerDefinitionForView() : this(new MarkerDefinition(), null, null)
        {
        }

        public MarkerDefinition MarkerDefinition { get; set; }
        public EnumNameRetriever<MarkerHarmonicsMode> ModeValueRetriever { get; set; }
        public EnumNameRetriever<OrderUnit> OrderUnitValueRetriever { get; set; }

        /// <summary>
        /// Each pass-through property throws a NullReferenceException if MarkerDefinition has been
        /// set to null.
        /// </summary>
        public string Name { get => MarkerDefinition.Name; set => MarkerDefinition.Name = value; }
        public DynValueSettings Freq { get => MarkerDefinition.Freq; set => MarkerDefinition.Freq = value; }
        public double Factor { get => MarkerDefinition.Factor; set => MarkerDefinition.Factor = value; }
        public OrderUnit OrderUnit { get => MarkerDefinition.OrderUnit; set => MarkerDefinition.OrderUnit = value; }
        public int HarmonicBelow { get => MarkerDefinition.HarmonicBelow; set => MarkerDefinition.HarmonicBelow = value; }
        public int HarmonicAbove { get => MarkerDefinition.HarmonicAbove; set => MarkerDefinition.HarmonicAbove = value; }
        public MarkerHarmonicsMode Mode { get => MarkerDefinition.Mode; set => MarkerDefinition.Mode = value; }
        public DynValueSettings SidebandOffset { get => MarkerDefinition.SidebandOffset; set => MarkerDefinition.SidebandOffset = value; }
        public int SidebandCount { get => MarkerDefinition.SidebandCount; set => MarkerDefinition.SidebandCount = value; }
        public Color Color { get => MarkerDefinition.Color; set => MarkerDefinition.Color = value; }
        public bool Active { get => MarkerDefinition.Active; set => MarkerDefinition.Active = value; }
        public bool Collapsed { get => MarkerDefinition.Collapsed; set => MarkerDefinition.Collapsed = value; }

        public EnumWithName<OrderUnit> EnumWithNameOrderUnit
        {
            // A new EnumWithName is built on every read; setting it only takes its Value, and the
            // display name is not stored.
            get => new EnumWithName<OrderUnit>(OrderUnit, UnitName(OrderUnit));
            set { if (value != null) OrderUnit = value.Value; }
        }

        public EnumWithName<OrderUnit> EnumWithNameSidebandUnit
        {
            // SidebandUnit has no pass-through property of its own here, so this column reaches it
            // through MarkerDefinition directly.
            get => new EnumWithName<OrderUnit>(MarkerDefinition.SidebandUnit, UnitName(MarkerDefinition.SidebandUnit));
            set { if (value != null) MarkerDefinition.SidebandUnit = value.Value; }
        }

        public EnumWithName<MarkerHarmonicsMode> EnumWithNameMode
        {
            // Fallback order: the retriever's name first, then Mode.ToString() if the retriever is
            // null or returns null.
            get => new EnumWithName<MarkerHarmonicsMode>(Mode, ModeValueRetriever?.GetName(Mode) ?? Mode.ToString());
            set { if (value != null) Mode = value.Value; }
        }

        private string UnitName(OrderUnit unit) => OrderUnitValueRetriever?.GetName(unit) ?? unit.ToString();
    }
}
