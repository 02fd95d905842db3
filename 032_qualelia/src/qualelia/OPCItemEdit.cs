namespace qualelia {
	using System;
	using System.Windows.Forms;
	
	using DevExpress.XtraEditors;
	using DevExpress.XtraGrid.Views.Grid;
	using DevExpress.XtraEditors.Repository;

	using qualelia.Client;

	/// <summary>
	///This class handle the itemedit control for dev express grid control
    /// </summary>
    internal class OPCItemEdit
    {
        protected RepositoryItemButtonEdit repOpcEdit;
        /// <summary>
        /// Must be set before the button is clicked; the click handler reads the grid, the form and
        /// the OPCControl through it.
        /// </summary>
        public OPCItemPropGrid treeList;

        /// <summary>
        /// Create a new repository item for the itemid column within the grid
        /// </summary>
        public OPCItemEdit()
        {
            this.repOpcEdit = new RepositoryItemButtonEdit();

            //
            // repOpcEdit
            //
            this.repOpcEdit.Name = "OPCItemEdit";

            this.repOpcEdit.Buttons.Clear();
            // Replaces the default buttons with a single combo arrow, which opens the item
            // selection dialog.
            this.repOpcEdit.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));

            //
            // events
            //
            this.repOpcEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(repOpcEdit_ButtonClick);
        }

        /// <summary>
        /// Get the  repository item
        /// </summary>
        public RepositoryItemButtonEdit Repository { get { return this.repOpcEdit; } }

		/// <summary>
		/// Event handler for GridView
		/// </summary>
		protected virtual void repOpcEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			// The cursor is restored only after a normal exit from the try block or an exception
			// it swallows. The early returns inside the try leave the wait cursor in place.
			ButtonEdit text = sender as ButtonEdit;
			GridView grid = this.treeList.GridView;
			Form parentFrm = this.treeList.ParentForm;
			Cursor orgCursor = parentFrm.Cursor;

			parentFrm.Cursor = Cursors.WaitCursor;

			try
			{
				// Relies on the grid sitting exactly three parents below the OPCControl; with any
				// other nesting the click does nothing.
				OPCControl pnl = this.treeList.Parent.Parent.Parent as OPCControl;
				if (pnl == null)
					return;

				if (pnl.IsServerConnected())
				{
                    // show an OPC Item selection dialog in with the required data access type 
					
					OPCSelectItem sel = pnl.GetOPCItemSelect();
					if (sel == null)
						return;
					sel.MultiSelect = false;
					// A defined data type forces Technostring. Otherwise a boolean node selects
					// Boolean, and all other nodes select Measurement.
					sel.DataType = pnl.DataTypeDefined ? qualelia.Client.IoManager.DataTypeMode.Technostring : (treeList.IsBooleanNode ? qualelia.Client.IoManager.DataTypeMode.Boolean : qualelia.Client.IoManager.DataTypeMode.Measurement);
					sel.OPCItemID = text.EditValue as string;
					if (sel.ShowDialog(this.treeList) == DialogResult.OK)
					{
						text.EditValue = sel.OPCItemID;
						text.SelectAll();

						// set the item properties through the qualeliaDataTreeNode object
						iocbao row = grid.GetRow(grid.FocusedRowHandle) as iocbao;
                        if (row != null)
                        {
                            row.opcItemID = sel.OPCItemID;
                            grid.SetRowCellValue(grid.FocusedRowHandle, grid.Columns["NameWithoutPrefix"], sel.OPCPath);
                        }
						// Closes the editor so the new ID is committed instead of staying pending
						// in the editor.
						grid.CloseEditor();
					}
				}
			}
			catch (Exception)
			{
			}
			parentFrm.Cursor = orgCursor;
		}
    }
}
