/*
 * Supplies a button editor for a grid column. A click or an ellipsis press opens a signal tree
 * popup beside the cell and writes the chosen signal into the grid's focused row. The popup is
 * created on first use and then reused. Its tree is refilled from the current configuration only
 * while RecreateTree is set, which happens for a new popup or when the caller sets it. Closing the
 * popup with acceptance copies the selected id into the row and refreshes the editor text, and the
 * popup is disposed together with the repository item.
 */
using System;
using System.Drawing;
using System.Text;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.Utility.Controls;
using Crownwood.DotNetMagic.Controls;
using qualelia.Processing;
using cytaRio.Shared.Gui.Controls.Tree;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Utils.Drawing;

namespace qualelia.Client.Utility.Controls.Grid
{
    class BitSourceSignalTreeEdit
    {
        protected RepositoryItemButtonEdit signalTreeEdit;
        private SignalTreePopup popup;
        private ButtonEdit buttonEdit;
        private GridView parentGridView;
        /// <summary>
        /// Set by callers when the configuration has changed; the next opening refills the tree and
        /// clears the flag.
        /// </summary>
        public bool RecreateTree;

        public RepositoryItemButtonEdit SignalTreeEdit
        {
            get { return signalTreeEdit; }
        }

        public BitSourceSignalTreeEdit(GridView parentGridView)
        {
            RecreateTree = true;
            // create editor
            signalTreeEdit = new RepositoryItemButtonEdit();
            signalTreeEdit.Name = "BitSourceSignalTreeEdit";

            // remove default editor buttons 
            signalTreeEdit.Buttons.Clear();
            signalTreeEdit.Buttons.Add(new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
            // specify the required combo actions 
            signalTreeEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

            signalTreeEdit.Click += onClick;
            signalTreeEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(signalTreeEdit_ButtonClick);

            signalTreeEdit.Disposed += onRepositoryItemDisposed;

            this.parentGridView = parentGridView;
        }

        void onClick(object sender, EventArgs e)
        {
            // Clicking the text area behaves like the ellipsis button; the handler ignores its
            // event arguments.
            signalTreeEdit_ButtonClick(sender, null);
        }

        void signalTreeEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            buttonEdit = sender as ButtonEdit;
            BitSourceSignal signal = parentGridView.GetRow(parentGridView.FocusedRowHandle) as BitSourceSignal;
            SignalId id = signal.Id;
            
            if (popup == null)
            {
                // create popup
                popup = new SignalTreePopup();
                popup.VisibleChanged += popup_VisibleChanged;

                popup.AddSpecialNode(SignalId.Unassigned.CompactNr, LocalizedStrings.GetString("Unassigned"), 53);
                RecreateTree = true;
            }

            // set new position
            Point pt = parentGridView.GridControl.PointToScreen(new Point(buttonEdit.Right - buttonEdit.Width, buttonEdit.Bottom + 2));

            // When less room than the popup height remains above the working area's bottom, the
            // popup opens above the editor instead. With pt.Y 900, area bottom 1000, popup height
            // 200 and editor height 20, 100 < 200, so pt.Y becomes 900 - 24 - 200 = 676.
            if (Screen.FromControl(buttonEdit).WorkingArea.Bottom - pt.Y < popup.Height)
                pt.Y = pt.Y - (buttonEdit.Height + 4) - (popup.Height);

            popup.Location = pt;
            popup.Width = buttonEdit.Width;

            if (RecreateTree)
            {
                SignalTreeFilter filter = SignalTreeFilter.DiscreteOnly;
                popup.FillTree(IOManagerSession.Instance.Config.CreateConfiguration(), true, filter);
                RecreateTree = false;
            }
            popup.SelectSignal(id);

            popup.Show();
        }

        void popup_VisibleChanged(object sender, EventArgs e)
        {
            // Only the hide transition matters; showing the popup does nothing here.
            if (popup.Visible)
                return;

            if (buttonEdit != null && popup.IsAccepted)
            {
                BitSourceSignal signal = parentGridView.GetRow(parentGridView.FocusedRowHandle) as BitSourceSignal;
                // The row is read again at close time, so the value goes to whichever row is
                // focused then.
                signal.Id = popup.SelectedSignal.Id;
                buttonEdit.EditValue = signal.Signal;
            }
        }

        private void onRepositoryItemDisposed(object sender, EventArgs e)
        {
            if (popup != null)
            {
                popup.Dispose();
                popup = null;
            }
        }
    }
}
