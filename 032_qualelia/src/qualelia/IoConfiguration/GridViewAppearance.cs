using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The saved column layout of a diagnose grid, kept per kind of diagnose (diagType: the module
    /// type and whether the grid shows analog or digital signals): a GridLayout under that name.
    /// Clear unhooks from the grid and puts back the columns the grid had; setGridAppearance applies
    /// the saved layout again. The Melsec diagnose grid knows it as TypeUpdateObject (MelsecDiagJoins.cs), the MQTT one as GridDragDropManager (MqttDiagJoins.cs).
    /// </summary>
    public class GridViewAppearance : GridLayout
    {
        public readonly string diagType;

        public GridViewAppearance(GridView view, string diagType, int version)
            : base(view, diagType, version)
        {
            this.diagType = diagType;
        }

        public void Clear()
        {
            Dispose();
        }

        public void setGridAppearance()
        {
            ReadValues();
        }

        /// <summary>The kind of diagnose the layout is kept for (the Melsec grid's name for diagType).</summary>
        public string TypeName => diagType;

        /// <summary>Applies the saved layout again (the Melsec grid's name for setGridAppearance).</summary>
        public void DoRefresh()
        {
            ReadValues();
        }

        /// <summary>The MQTT grid's names: the kind the layout is kept for, unhooking, applying again.</summary>
        public string EncodedConfiguration => diagType;

        public void Cleanup()
        {
            Dispose();
        }

        public void Reset()
        {
            ReadValues();
        }
    }
}
