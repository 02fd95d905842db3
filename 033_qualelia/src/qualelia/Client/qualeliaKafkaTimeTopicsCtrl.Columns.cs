namespace qualelia.Client
{
    /// <summary>The three topic grid columns the designer part creates but does not declare.</summary>
    partial class qualeliaKafkaTimeTopicsCtrl
    {
        private DevExpress.XtraGrid.Columns.GridColumn colMetaData;
        private DevExpress.XtraGrid.Columns.GridColumn colIDType;
        private DevExpress.XtraGrid.Columns.GridColumn colEncoding;
    }
}
