/*
 * Supplies a DevExpress button-edit repository item for grid cells that hold Melsec operands. The
 * item has an ellipsis button, and the owning MelsecOutputParameterDataGridControl is found three
 * Parent levels above Owner. Cell text is parsed into a MelsecOperand, and stored operands are
 * shown as display names, both in that control's DefaultAddressMode. The ellipsis button opens
 * MelsecOperandEditForm as a modal dialog for the focused row and writes the confirmed operand
 * back into the cell and the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using qualelia.IoConfiguration;
using qualelia.Client.IoManager;

namespace qualelia.Plugins.Mitsubishi
{
    class MelsecOperandGridEditor
    {
        protected RepositoryItemButtonEdit m_Editor;
        /// <summary>
        /// Must be set before the grid uses the editor; the button handler reads it without a null
        /// check.
        /// </summary>
        public MelsecParameterGridControl Owner;

        public RepositoryItemButtonEdit Editor
        {
            get { return m_Editor; }
        }

        public MelsecOperandGridEditor()
        {
            m_Editor = new RepositoryItemButtonEdit();
            m_Editor.Name = "MelsecOperandGridEditor";
            m_Editor.Buttons.Clear();
            m_Editor.Buttons.AddRange(new EditorButton[]{new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis)});
            m_Editor.ParseEditValue += new ConvertEditValueEventHandler(m_Editor_ParseEditValue);
            m_Editor.FormatEditValue += new ConvertEditValueEventHandler(m_Editor_FormatEditValue);
            m_Editor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(m_Editor_ButtonClick);
        }

        /// <summary>
        /// When none of these apply, the value is left as it is: it is already an operand, it is
        /// not a string, the grid control cannot be found, or the text does not parse.
        /// </summary>
        void m_Editor_ParseEditValue(object sender, ConvertEditValueEventArgs e)
        {
            if (e.Value is MelsecOperand)
                return;
            string s = e.Value as string;
            if (s != null)
            {
                MelsecOutputParameterDataGridControl pardc = (this.Owner?.Parent?.Parent?.Parent as MelsecOutputParameterDataGridControl);
                if (pardc == null)
                    return;

                MelsecOperand o;
                // Text that does not parse is left as typed text and does not replace the cell value.
                if (!MelsecOperand.TryParse(s, pardc.DefaultAddressMode, out o))
                    return;
                e.Value = o;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only the display text changes with the address mode; the stored operand stays the same.
        /// </summary>
        void m_Editor_FormatEditValue(object sender, ConvertEditValueEventArgs e)
        {
            MelsecOutputParameterDataGridControl pardc = (this.Owner?.Parent?.Parent?.Parent as MelsecOutputParameterDataGridControl);
            if (pardc == null)
                return;

            MelsecOperand o = e.Value as MelsecOperand;
            if (o != null)
            {
                e.Value = o.GetDisplayName(pardc.DefaultAddressMode);
                e.Handled = true;
            }
        }

        protected virtual void m_Editor_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            ButtonEdit editor = sender as ButtonEdit;
            DevExpress.XtraGrid.Views.Grid.GridView grid = this.Owner.GridView;
            //catch all exceptions from here
            //IMPORTANT FOR .NET RUNTIME, OTHERWISE THIS DIES WITH AN UNREADABLE ERROR MESSAGEBOX (no type information)

            try
            {
                MelsecOutputParameterDataGridControl pardc =(this.Owner.Parent.Parent.Parent as MelsecOutputParameterDataGridControl);
                if (pardc == null)
                    return;

                MelsecOutputParameterData pd = grid.GetRow(grid.FocusedRowHandle) as MelsecOutputParameterData;
                if (pd == null)
                    return;

                // Text typed in the cell is applied to the row's operand first, so the dialog
                // starts from what the cell shows.
                pd.Operand.TryParse(editor.Text, pardc.DefaultAddressMode);
                MelsecOperandEditForm form = pardc.CreateOperandEditForm();
                if (form != null)
                {
                    // False makes the form's OK and Cancel return a DialogResult instead of adding
                    // rows to the grid.
                    form.AccessMode = false;
                    // Binary columns edit digital operands, which allow bit numbers; all other
                    // columns edit analog ones.
                    form.DataType = Owner.IsBinary ? DataTypeMode.Digital : DataTypeMode.Analog;

                    MelsecPLC plc = pardc.GetPlc() as MelsecPLC;
                    if (plc == null)
                        return;
                    MelsecTypeInfo.SeriesData plcSeries = MelsecTypeInfo.SeriesData.GetSeries(plc.Settings.PlcType);
                    if (plcSeries == null)
                        return;
                    // The command type comes from the configured PLC's series; without a MelsecPLC
                    // or a known series, the dialog is not shown.
                    form.MelsecCmdType = plcSeries.CmdType;

                    MelsecOperand opCopy = new MelsecOperand(pd.Operand);                           //set current address in dialog
                    // For a new, unnamed row, e.g. under a row holding an operand, the dialog
                    // starts at that operand moved on by AdvanceAddress.
                    if (pd.OperandName == "")
                    {
                        //when we add a new row in grid, prefill with address of next signal
                        int oldRow = grid.FocusedRowHandle - 1;
                        // Only a non-negative handle is read as the previous data row.
                        if (oldRow >= 0)
                        {
                            MelsecOutputParameterData prev = grid.GetRow(oldRow) as MelsecOutputParameterData;
                            if (prev != null && prev.OperandName != "")
                            {
                                opCopy = new MelsecOperand(prev.Operand);             //get copy of prev signal
                                opCopy.AdvanceAddress();                                //advance and set new address
                            }
                        }
                    }
                    form.SetOperand(opCopy);

                    // The dialog's mode combo writes DefaultAddressMode on the grid control, so
                    // the old value is kept to detect a change.
                    MelsecAddressMode oldMode = pardc.DefaultAddressMode;
                    if (form.ShowDialog(this.Owner) == System.Windows.Forms.DialogResult.OK)
                    {
                        MelsecOperand o = form.Operand;

                        // Both the editor text and the row's OperandName are set, and CloseEditor
                        // then ends the in-place edit.
                        editor.EditValue = o.GetDisplayName(pardc.DefaultAddressMode);
                        editor.SelectAll();

                        pd.OperandName = o.Name;
                        grid.CloseEditor();
                    }

                    // The grid is redrawn after a mode change even if the dialog was cancelled, so
                    // all operand cells are formatted in the new base.
                    if (pardc.DefaultAddressMode != oldMode)
                        grid.LayoutChanged();
                }
            }
            catch (Exception)
            {
            }
        }
    }

}
