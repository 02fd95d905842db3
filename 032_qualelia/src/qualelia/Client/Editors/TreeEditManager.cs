/*
 * Supplies a grid cell editor that shows only a drop-down button and, when clicked, pops up a
 * shared SDCpuEditForm under or above the cell. The form holds the symbol tree for the CPU the
 * grid manager reports. When the popup hides, its VisibleChanged handler reads OK and
 * DeleteSelected. It then either writes the chosen key into the clicked ButtonEdit or deletes the
 * focused row, and the Delete key deletes the row directly. The clicked editor is kept in m_btEdit
 * between the click and the hide, and each manager creates its popup form lazily on the first
 * click.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using System.Drawing;

namespace qualelia.Client.Editors
{
    class TreeEditManager
    {
        /// <summary>
        /// Static, so shared by every manager: true means the popup tree still has to be built for
        /// that CPU. The click handler clears the flag after building it, so later clicks for the
        /// same CPU reuse the existing tree.
        /// </summary>
        public static bool Cpu1 = true;
        public static bool Cpu2 = true;

        protected RepositoryItemButtonEdit m_editor;

        SDCpuEditForm m_hiddenForm;
        DevExpress.XtraEditors.ButtonEdit m_btEdit;
        GridManager m_manager;

        public RepositoryItemButtonEdit Editor
        {
            get
            { return m_editor; }
        }

        public TreeEditManager(GridManager gridManager)
        {
            m_editor = new RepositoryItemButtonEdit();
            m_editor.Name = "SDCpuEdit";
            m_editor.Buttons.Clear();
            m_editor.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
            m_editor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            m_editor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(editor_ButtonClick);
            m_editor.KeyDown += new KeyEventHandler(SDCpuEditor_KeyDown);

            m_manager = gridManager;
        }

        void editor_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            m_btEdit = sender as ButtonEdit;
            bool cpu1 = m_manager.IsCpu1;
            if (m_hiddenForm == null)
            {
                m_hiddenForm = new SDCpuEditForm();
                m_hiddenForm.VisibleChanged += new EventHandler(form_VisibleChanged);
                if (cpu1)
                    Cpu1 = true;
                else
                    Cpu2 = true;
            }
            if (Cpu2 && !cpu1)
            {
                Cpu2 = false;
                m_hiddenForm.Initialize(cpu1);
            }
            if (Cpu1 && cpu1)
            {
                Cpu1 = false;
                m_hiddenForm.Initialize(cpu1);
            }
            Point p = m_manager.GetGridView().GridControl.PointToScreen(new Point(m_btEdit.Right - m_btEdit.Width,
                                                                         m_btEdit.Bottom + 2));
            // When less than 300 pixels (the popup height) remain below the cell, the popup moves
            // above it. For example, with p.Y = 800, a cell 20 high and a work area ending at
            // 1000, 200 < 300, so p.Y becomes 800 - 324 = 476.
            if (Screen.FromControl(m_btEdit).WorkingArea.Bottom - p.Y < 300)
            {
                p.Y = p.Y - (m_btEdit.Height + 4 + 300);
            }
            m_hiddenForm.Location = p;
            m_hiddenForm.Width = m_btEdit.Width;

            String value = m_btEdit.EditValue as String;
            if (value == null) value = "";

            m_hiddenForm.SelectedValue = value;

            m_hiddenForm.Show();
        }


        void form_VisibleChanged(object sender, EventArgs e)
        {
            if (m_hiddenForm.Visible)
            {
                // cannot hide editor, because form is not switched back on click form grid
                // goes directly to the selected cell
                return;
            }
            if (m_btEdit != null && m_hiddenForm.OK)
            {
                if (m_hiddenForm.DeleteSelected)
                {
                    DeleteSelectedRow();
                    return;
                }
                m_btEdit.EditValue = m_hiddenForm.SelectedValue;
            }
        }

        void SDCpuEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteSelectedRow();
            }
        }



        private void DeleteSelectedRow()
        {
            GridView view = m_manager.GetGridView();
            // The editor is closed before deleting so the pending edit ends. The new-item row is
            // never deleted, but CheckCollectionChanged runs either way.
            view.CloseEditor();
            int delRow = view.FocusedRowHandle;
            if (!view.IsNewItemRow(delRow))
            {
                view.DeleteRow(delRow);
                view.ShowEditor();
            }
            m_manager.CheckCollectionChanged();
        }
    }
}
