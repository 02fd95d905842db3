/*
 * Shows the SQL connection entries of a SqlDatabaseConfiguration in a grid sorted by
 * ConnectionConfigId, and lets the user add, edit and remove them through SqlConnectionEditForm
 * and message boxes. LoadData must run before the buttons are used, because every change and
 * refresh goes through m_details. Each change is written to m_details first. RefreshGrid then
 * rebuilds the grid from it and uses m_focusedRowConfigId to put focus back on the same entry or
 * its nearest neighbour.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using qualelia.Server.Archiver;
using qualelia.Client;
using System.Drawing;


namespace qualelia.Plugins
{

    public partial class SqlConnectionsControl : UserControl
    {
        /// <summary>
        /// Null until LoadData runs; SaveData guards it with ?., but the other methods use it
        /// directly.
        /// </summary>
        SqlDatabaseConfiguration m_details;
        /// <summary>
        /// ConnectionConfigId to focus after the next RefreshGrid. -1 sorts before the larger ids,
        /// so focus falls on the first row.
        /// </summary>
        int m_focusedRowConfigId = -1;

        public SqlConnectionsControl()
        {
            InitializeComponent();
            UpdateButtons();
        }

        public void SaveData()
        {
            List<BaseDbSpecificConfiguration> a = gvConnections.DataSource as List<BaseDbSpecificConfiguration>;
            m_details?.SetConnections(a);
            try
            {
                // The row handle is used as a list index. A null list or an out-of-range handle,
                // such as a negative one, throws and clears the remembered id.
                BaseDbSpecificConfiguration b = a[gvConnections.FocusedRowHandle];
                m_focusedRowConfigId = b.ConnectionConfigId;
            }
            catch
            {
                m_focusedRowConfigId = -1;
            }
        }

        public void LoadData(SqlDatabaseConfiguration c)
        {
            m_details = c;
            RefreshGrid();
        }

        private void RefreshGrid()
        {
            // Sorting is required for the BinarySearch below.
            List<BaseDbSpecificConfiguration> a = m_details.GetConnections().OrderBy(e => e.ConnectionConfigId).ToList();
            gcConnections.DataSource = a;
            int b = a.Select(e => e.ConnectionConfigId).ToList().BinarySearch(m_focusedRowConfigId);
            // With ids [1,3,5] and 4 remembered, the search gives ~2, so id 5 is focused. With 9
            // remembered, Min(3,2) picks the last row. On an empty list the result is -1.
            gvConnections.FocusedRowHandle = b >= 0 ? b : Math.Min(~b, a.Count - 1);
            gvConnections.RefreshData();
        }

        /// <summary>
        /// If a is true (Edit), a focused row is required and is loaded into the form. New passes
        /// that row unloaded.
        /// </summary>
        void btNew_Edit(bool a)
        {
            Point d = PointToScreen(Location);
            BaseDbSpecificConfiguration b = gvConnections.GetFocusedRow() as BaseDbSpecificConfiguration;
            if (a && b == null) return;

            using (SqlConnectionEditForm c = new SqlConnectionEditForm())
            {
                c.EditMode = a;
                c.Connection = b;
                c.Location = new Point(d.X + 10, d.Y + 10);

                if (a) c.LoadConnection();

                if (DialogResult.OK == c.ShowDialog())
                {
                    BaseDbSpecificConfiguration r = c.Connection;
                    if (a)
                        m_details.UpdateConnection(r);
                    else
                        m_details.AddConnection(r);
                    // Remembering the saved id makes RefreshGrid focus the new or edited entry.
                    m_focusedRowConfigId = r.ConnectionConfigId;
                    RefreshGrid();
                }
            }

        }
        void btNew_Click(object a, EventArgs b)
        {
            // Both buttons are wired to this handler, and only the sender tells them apart.
            btNew_Edit(a == btEdit);
        }

        void btRemove_Click(object a, EventArgs b)
        {
            BaseDbSpecificConfiguration c = gvConnections.GetFocusedRow() as BaseDbSpecificConfiguration;
            if (c != null)
            {
                // After a removal, the refresh focuses the next higher id, or the last row if
                // there is none.
                m_focusedRowConfigId = c.ConnectionConfigId;
                if (m_details.IsConnectionInUse(c))
                {
                    if (System.Windows.Forms.DialogResult.Yes == MessageBox.Show(ParentForm, IOManagerResources.ConfirmRemoveUsedConnection, btRemove.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                    {
                        if (!m_details.RemoveConnection(c))
                            MessageBox.Show(ParentForm, IOManagerResources.RemoveConnectionFailed, btRemove.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else if (!m_details.RemoveConnection(c))
                    MessageBox.Show(ParentForm, IOManagerResources.RemoveConnectionFailed, btRemove.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // This also runs after a "No" answer or a failure, which restores focus on the
                // same row.
                RefreshGrid();

            }
        }
        void UpdateButtons()
        {
            // Edit is enabled only while the focused handle lies inside the configuration's
            // connection count.
            btEdit.Enabled = ((gvConnections.FocusedRowHandle >= 0) && (gvConnections.FocusedRowHandle < m_details.GetConnections().Count()));
        }

        void gvConnections_FocusedRowChanged(object a, FocusedRowChangedEventArgs b)
        {
            UpdateButtons();
        }

        
    }
}
