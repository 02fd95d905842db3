/*
 * Grays out cells of the rights grid that the user may not edit, on top of the drawing done by the
 * base control. Each row's VisibilityFilter is compared as a bit mask with renameUserTypes for the
 * name column and with passwordUserTypes for the second value column. The final value column also
 * depends on whether connectControlLight is connected, on the row's scope, and on whether the
 * row's right is one of hdUserRights. Every check ends drawing for that cell once it grays it.
 */
using System;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Client.Properties;
using qualelia.HD.Client.User;
using qualelia.HD.Common;
using qualelia.User;
using qualelia.User.Forms;
using qualelia.User.Forms.Controls;
using qualelia.Controls;
using qualelia.Classes;
using DevExpress.XtraGrid.Views.Base;
using qualelia.Utility;
using System.ComponentModel;

namespace qualelia.Client
{
    /// <summary>
    /// Controller between qualelia.User.Forms.Controls.UserRightsControl and the competent servers
    /// </summary>
    internal class CurrentUserRightsControl : PdaUserRightsControl
    {
        #region Private data
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colValue2;
        private PdaUserManagementProvider connectControlLight;
        private PdaClientUserManager hdUserManager;
        private cytaRioUser pdaUser;
        private UserType renameUserTypes;
        private PdaClientUser hdUser;
        private UserType passwordUserTypes;
        private PdaClientRightsFlag[] hdUserRights;
        private IContainer components;
        #endregion

        #region Initialization / Closing

        /// <summary>
        /// Disposes the components container only on an explicit dispose (disposing is true), then
        /// lets the base release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // CurrentUserRightsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "CurrentUserRightsControl";
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// True when the permission's VisibilityFilter and renameUserTypes share at least one bit,
        /// so a filter with no bit in common with the mask gives false.
        /// </summary>
        private bool RenameEnabled(Permission p)
        {
            return (p.VisibilityFilter & renameUserTypes) != 0;
        }

        /// <summary>
        /// Same bit test as RenameEnabled, but against passwordUserTypes.
        /// </summary>
        private bool PassEditEnabled(Permission p)
        {
            return (p.VisibilityFilter & passwordUserTypes) != 0;
        }

        /// <summary>
        /// Only colValue2 is answered here, from the permission's Value2; all other columns go to
        /// the base implementation.
        /// </summary>
        protected override bool GetColumnValue(DevExpress.XtraGrid.Columns.GridColumn column, Permission perm, out int value)
        {
            if (column == colValue2)
            {
                value = perm.Value2;
                return true;
            }
            return base.GetColumnValue(column, perm, out value);
        }

        /// <summary>
        /// Mirrors GetColumnValue: colValue2 shows Value2Tooltip, other columns keep the base
        /// tooltip.
        /// </summary>
        protected override string GetColumnTooltip(DevExpress.XtraGrid.Columns.GridColumn column, Permission perm)
        {
            if (column == colValue2)
            {
                return perm.Value2Tooltip;
            }
            return base.GetColumnTooltip(column, perm);
        }


        protected override void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // The base draws first; if it already handled the cell, none of the graying below is
            // applied.
            base.gridView_CustomDrawCell(sender, e);
            if (e.Handled)
                return;

            Permission perm = gridView.GetRow(e.RowHandle) as Permission;

            if (e.Column == colName)
            {
                if (!RenameEnabled(perm))
                {
                    DrawGrayCell(e);
                    return;
                }
            }
            else if (e.Column == colValue2)
            {
                if (!PassEditEnabled(perm))
                {
                    DrawGrayCell(e);
                    return;
                }
                else if (perm.Scope == PermissionScope.PermissionScopePda)
                {
                    DrawGrayCell(e);
                    return;
                }
            }
            else if (e.Column == colFinalValue)
            {
                // While disconnected, PDA-scope rows are grayed; this check comes before the
                // user-type checks.
                if (!connectControlLight.IsConnected() && perm.Scope == PermissionScope.PermissionScopePda)
                {
                    DrawGrayCell(e);
                    return;
                }
                else if (!PassEditEnabled(perm) && !RenameEnabled(perm))
                {
                    DrawGrayCell(e);
                    return;
                }
                else if (perm.Scope == PermissionScope.PermissionScopePdaClient && pdaUser != null && hdUser != null && Array.Exists<PdaClientRightsFlag>(hdUserRights, delegate(PdaClientRightsFlag flag)
                                              {
                                                  return (int)flag == perm.RightMask;
                                              }))
                {
                    DrawGrayCell(e);
                    return;
                }
            }
        }
        #endregion
    }
    
}
