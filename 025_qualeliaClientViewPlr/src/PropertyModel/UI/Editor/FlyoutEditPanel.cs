/*
 * Top-level tool window that hosts a FlyoutEditControl for one conflicting property. The
 * constructor makes the owner control's form its Owner, loads the property into the edit control,
 * and sizes the window to fit it. The window closes itself when the owner control becomes hidden.
 * On close it clears DockablePropertyWindow.ActiveFlyoutEditPanel, but only while that still
 * refers to this window.
 */
namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Client.View.Plr.PropertyModel.Core;

    /// <summary>
    /// Host form for FlyoutEditControl
    /// </summary>
    public class FlyoutEditPanel : Form
    {
        private readonly FlyoutEditControl editControl;
        private Control ownerControl;

        public static bool FlyoutEditPanelShown = false;

        public FlyoutEditPanel(Control ownerCtrl, PropertyValueChanged propertyChangedHandler, ConflictingProperty property, IViewHost3 host)
        {
            this.Owner = ownerCtrl.FindForm();

            this.ownerControl = ownerCtrl;
            // Lets the flyout follow its owner: hiding the owner control closes this window.
            this.ownerControl.VisibleChanged += this.OwnerControl_VisibleChanged;

            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;

            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;

            this.editControl = new FlyoutEditControl(host, propertyChangedHandler);
            this.editControl.LoadProperty(property);

            // Must come after LoadProperty, because LoadProperty computes the edit control's
            // height and width.
            this.ClientSize = this.editControl.Size;

            this.Controls.Add(this.editControl);
        }

        public FlyoutEditControl EditControl
        {
            get { return this.editControl; }
        }

        private void OwnerControl_VisibleChanged(object sender, EventArgs e)
        {
            if ((this.ownerControl != null) && !this.ownerControl.Visible)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Reloads the hosted control. The window's size is not updated here, only in the
        /// constructor.
        /// </summary>
        public void LoadProperty(ConflictingProperty combinedProperty)
        {
            this.editControl.LoadProperty(combinedProperty);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            // Only cleared while it still refers to this panel, so a newer flyout registered in
            // the meantime stays in place.
            if (DockablePropertyWindow.ActiveFlyoutEditPanel == this)
                DockablePropertyWindow.ActiveFlyoutEditPanel = null;
        }
    }
}
