// Names the PLC-5 / SLC 500 module page (qualelia/Controls/src-lorderelPlcModuleControl.cs) gives classes the
// tree holds: its signal grids are the module page's grids z (analogView/digitalView of PlcModuleControl), its
// operand form OperandEditForm is the PLC-5 address form (qualelia/Plugins/Plc5AddressEditForm.cs, made with the
// page and the PLC type, handing its address to the page's SetOperand); its bordered link panel ControlPanel is the add
// panel (OpcUAModulePage.cs; its Common.Translate is qualelia/Controls/Common.cs).
global using SignalGridControl = z;
global using OperandEditForm = qualelia.Plugins.Plc5AddressEditForm;

/// <summary>The members the PLC-5 page and its operand cell call on its grids and its operand form.</summary>
internal static class Plc5PageMembers
{
    extension(z grid)
    {
        /// <summary>The grid view of the signals.</summary>
        public DevExpress.XtraGrid.Views.Grid.GridView gridView => grid.iomb;

        /// <summary>The grid shows the digital signals.</summary>
        public bool IsDigital => !grid.ioma.Analog;
    }

    extension(qualelia.Plugins.Plc5AddressEditForm form)
    {
        /// <summary>
        /// Set when the form is opened beside the page (its OK hands each address to the page and it stays
        /// open), cleared when it is a dialog for one cell (OK closes it and the cell takes Operand).
        /// </summary>
        public bool Invalid
        {
            get => form.ShowDialogMode;
            set => form.ShowDialogMode = value;
        }

        /// <summary>The data types the form offers (Auto, or Bit/Word for a cell of the digital/analog grid).</summary>
        public qualelia.Client.IoManager.DataTypeMode DataType
        {
            get => form.DataTypeMode;
            set => form.DataTypeMode = value;
        }

        /// <summary>The address chosen.</summary>
        public iocbd Operand => form.Address;
    }

    // The page's names of the data types a cell's form offers: Bit for the digital grid, Word for the analog one.
    extension(qualelia.Client.IoManager.DataTypeMode)
    {
        public static qualelia.Client.IoManager.DataTypeMode Bit => qualelia.Client.IoManager.DataTypeMode.Digital;
        public static qualelia.Client.IoManager.DataTypeMode Word => qualelia.Client.IoManager.DataTypeMode.Analog;
    }
}
