/*
 * Supplies a grid cell editor with an ellipsis button that opens an OPC UA symbol browser to pick
 * a node for the focused row. The constructor builds the editor and hooks up its button. The click
 * handler reaches the grid view and the owning manager through the iomb field, so iomb must be
 * assigned before any click. It then preselects a node, shows the dialog modally, and writes the
 * chosen node text back to the cell and the row.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Controls;

using Opc.Ua;

using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Client.IoManager
{
    class iomano
    {
        protected RepositoryItemButtonEdit editor;
        public z iomb;
        
        public RepositoryItemButtonEdit ioma { get { return editor; } }

        public iomano()
        {
            editor = new RepositoryItemButtonEdit();

            editor.Name = "OpcUAClientSymbolGridEditor";
            editor.Buttons.Clear();
            editor.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));


            editor.ButtonClick += new ButtonPressedEventHandler(OnEditorButtonClick);
        }

        protected virtual void OnEditorButtonClick(object sender, ButtonPressedEventArgs e)
        {
            ButtonEdit buttonEdit = sender as ButtonEdit;
            var gridView = iomb.iomb;

            try
            {
                // The manager is found three parent levels above iomb; if that control is not an
                // iomann, the click does nothing.
                iomann manager = iomb.Parent.Parent.Parent as iomann;
                if (manager == null)
                    return;
                iocanh row = gridView.GetRow(gridView.FocusedRowHandle) as iocanh;
                if (row == null)
                    return;
                OpcUAClientSymbolBrowser dialog = manager.iooi();
                if (dialog != null)
                {
                    dialog.AddMode = false;
                    dialog.ExtendedSupport = manager.iomb;
                    // The manager's flag takes priority and selects tags; otherwise iomb.ioma
                    // chooses monitored items over plain symbols.
                    dialog.TypeMode = manager.ioma ? DataTypeMode.Tags : (iomb.ioma ? DataTypeMode.Monitored : DataTypeMode.Symbols);
                    bool id = false;
                    string text = buttonEdit.Text;
                    // An empty cell is preselected from the row above it when that row has a
                    // non-empty iojr. At row handle 0 the previous handle is -1, so this step is
                    // skipped.
                    if (text == "")
                    {
                        int previousRowHandle = gridView.FocusedRowHandle - 1;
                        if (previousRowHandle >= 0)
                        {
                            iocanh previousRow = gridView.GetRow(previousRowHandle) as iocanh;
                            if (previousRow != null && previousRow.iojr != "")
                            {
                                dialog.SelectNode(previousRow.iojr, previousRow.iojs, previousRow.iojt);
                                id = true;
                            }
                        }
                    }
                    // The return value of TryParse is not checked, so whatever nodeId, indices and
                    // members it leaves are passed to the browser.
                    if (id == false)
                    {
                        NodeId nodeId = NodeId.Null;
                        int[] indices = null;
                        OpcUAStructMember[] structMembers = null;

                        OpcUATag.TryParse(text, true, true, ref nodeId, ref indices, ref structMembers);
                        dialog.SelectNode(nodeId, indices, structMembers);
                    }
                    if (dialog.ShowDialog(iomb) == DialogResult.OK)
                    {
                        buttonEdit.EditValue = dialog.NodeIdText;
                        buttonEdit.SelectAll();
                        if (dialog.NodeIdText != null)
                        {
                            row.iolq(dialog.NodeIdText);
                        }
                        else
                            row.DisplayName = dialog.NodeIdText;
                        // Closing the editor commits the new value to the grid after the row has
                        // been updated.
                        gridView.CloseEditor();
                    }

                }
            }
            catch (Exception)
            {
            }

        }
    }
}
