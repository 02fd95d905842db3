/*
 * Shows Dig512 connectors in a grid of five columns and routes Address edits to a signal. iomf
 * defines the columns. iombt forwards an Address change on the iomh view as a change of the
 * connector's first signal, carrying the editor's old value, while all other edits use the base
 * handling.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Client.IoManager.Dpms;
using qualelia.IoConfiguration;
using qualelia.Utility.Controls.Grid;
using System;

internal class iomaqx : Dig512SignalGrid
{
  protected override void iomf()
  {
    this.iomm = new iomcm();
    // Each entry gives a field name, a caption, an edit type and a factor; the five factors add up
    // to 1.0.
    this.iomm.ioma(new iocbbi[5]
    {
      new iocbbi("Name", "Connector", GridEditType.Text, 0.6f),
      new iocbbi("ENIPDirAsString", "Direction", GridEditType.InputWidePush, 0.1f),
      new iocbbi("Address", "Address", GridEditType.UInt, 0.12f),
      new iocbbi("RawDataTypeString", "DataType", GridEditType.Enum, 0.12f),
      new iocbbi("Active", "Active", GridEditType.Bool, 0.06f)
    });
  }

  protected override void iombt(object sender, CellValueChangedEventArgs e)
  {
    if (sender == this.iomh && e.Column.FieldName == "Address")
    {
      iomcd changeArgs = new iomcd((this.iomh.GetRow(e.RowHandle) as CDig512Connector).GetSignals()[0], e.Column.FieldName, e.Value, this.vn, e.RowHandle, null);
      changeArgs.iomg = this.iomh.ActiveEditor?.OldEditValue;
      this.iomaw((object) this, changeArgs);
    }
    else
      base.iombt(sender, e);
  }
}
