/*
 * Defines the columns of a connector grid and handles Address edits itself instead of passing them
 * to the base handler. The four columns are connector name, address, data type and active flag,
 * each with a relative width. An Address change is reported through OnGridChange as a GridChange
 * for the row's first signal. It also carries the editor's old value when an editor is still
 * active. Every other cell change goes to the base handling.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using qualelia.Utility.Controls.Grid;
using qualelia.IoConfiguration;

namespace qualelia.Controls
{
    internal class IOManagerGrid : Dig512SignalGrid
    {
        public IOManagerGrid()
        {
        }

        protected override void PopulateDigitalGrid()
        {
            // create column
            gridExt = new GridExtDefinition();
            gridExt.AddBandsAndColumns(new CGridColExt[] 
                {
                    new CGridColExt("Name", "Connector", GridEditType.NotSet, 0.7f),
                    new CGridColExt("Address", "Address", GridEditType.IndInt, 0.12f),
                    new CGridColExt("RawDataTypeString", "DataType", GridEditType.NotNull, 0.12f),
                    new CGridColExt("Active", "Active", GridEditType.Bool, 0.06f)
                });
        }

        protected override void OnCellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            if ((sender == gv) && (e.Column.FieldName == "Address"))
            {
                object oldValue = null;
                if (gv.ActiveEditor != null)
                    oldValue = gv.ActiveEditor.OldEditValue;

                // The change is attributed to signal 0 of the row's CDig512Connector, not to the
                // connector itself.
                GridChange chng = new GridChange((gv.GetRow(e.RowHandle) as CDig512Connector).GetSignals()[0],
                                                 e.Column.FieldName, e.Value, GridName, e.RowHandle, null);
                // Stays null when no editor is active, so receivers must accept a missing old
                // value.
                chng.m_oldValue = oldValue;
                OnGridChange(this, chng);
            }
            else
                base.OnCellValueChanged(sender, e);
        }
    }
}
