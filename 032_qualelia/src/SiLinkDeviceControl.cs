/// <summary>
/// Editor panel for Si-Link I/O modules that limits grid cell editing and leaves both diagnose
/// overrides empty. For module type RT6233, OnShowingEditor checks the data area of the focused row
/// and the focused column before an editor opens. Rows in the SiRxData or SiTxData area return
/// before any cancel.
/// </summary>
internal class SiLinkDeviceControl : IoDeviceControl
{
    public SiLinkDeviceControl()
    {
        analogGrid.View.ShowingEditor += OnShowingEditor;
        digitalGrid.View.ShowingEditor += OnShowingEditor;
    }
    private void OnShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // specific code for si-link

        if (this.CurrentModule.ModuleType != qualelia.IoConfiguration.ModuleType.RT6233)
            return;

        DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;

        if (view == null)
            return;

        // get data area

        qualelia.IoConfiguration.SiLinkDataArea dataArea = SiLinkDataAreaConverter.Parse(view.GetRowCellValue(view.FocusedRowHandle, "DataAreaAsString") as string);

        // normal data is read only

        if (dataArea == qualelia.IoConfiguration.SiLinkDataArea.SiRxData || dataArea == qualelia.IoConfiguration.SiLinkDataArea.SiTxData)
            return;

        // column is read only?

        string field = view.FocusedColumn.FieldName;

        // In other areas, Address and raw data type can never be edited. BitNr can be edited only
        // in DigitalData rows, and Error rows also lock scale gain, offset and unit.
        if (field == "Address" || field == "RawDataTypeString")
        {
            e.Cancel = true;
        }
        else if (field == "BitNr" && dataArea != qualelia.IoConfiguration.SiLinkDataArea.DigitalData)
        {
            e.Cancel = true;
        }

        if (dataArea == qualelia.IoConfiguration.SiLinkDataArea.Error)
        {
            if (field == "ScaleGain" || field == "ScaleOffset" || field == "Unit")
            {
                e.Cancel = true;
            }
        }
    }

    protected override void OnPropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
    {
        // A ProjectId change refreshes the analog grid before the base handler runs.
        if (e.ChangedItem.PropertyDescriptor.Name == "ProjectId")
        {
            this.analogGrid.RefreshData();
        }

        base.OnPropertyValueChanged(sender, e);
    }

    /// <summary>
    /// Empty override, so the base diagnose start does not run for this control.
    /// </summary>
    public override void StartDiagnose(qualelia.IDiagnoseProvider provider)
    {
        // nothing to do here
    }

    public override void UpdateDiagnoseValues(string source, int sequence, object[] values)
    {
        // nothing to do here
    }

}
