/*
 * Edits a view's name and its main control's size through a settings page. LoadProperties copies
 * the name and size into the controls, clamping each dimension into the spinner range.
 * SaveProperties writes them back, sets Size and Location through the control's property
 * descriptors, then grows the dynamic region.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using qualelia.Client.View.Plr;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr
{
    internal partial class PlrCommonSettingsGeneralControl : UserControl, IViewPropertyControl
    {
        private PlrViewInstance vI;

        public PlrCommonSettingsGeneralControl(PlrViewInstance vI)
        {
            this.InitializeComponent();
            this.vI = vI;
        }

        public void LoadProperties()
        {
            this.tbName.Text = vI.View.ViewName;
            // NumericUpDown throws when given a value outside its range, so the size is clamped
            // first: a width of 0 shows as 1 and a width of 70000 shows as 65535.
            this.spWidth.Value = Math.Max(this.spWidth.Minimum, Math.Min(this.spWidth.Maximum, vI.View.MainControl.Width));
            this.spHeight.Value = Math.Max(this.spHeight.Minimum, Math.Min(this.spHeight.Maximum, vI.View.MainControl.Height));
        }

        public void SaveProperties()
        {
            // A blank or whitespace-only name leaves the current view name unchanged.
            if (!String.IsNullOrWhiteSpace(this.tbName.Text))
                this.vI.View.ViewName = this.tbName.Text;
            this.vI.View.MainControl.Width = decimal.ToInt32(this.spWidth.Value);
            this.vI.View.MainControl.Height = decimal.ToInt32(this.spHeight.Value);
            this.SetProperty("Size", new System.Drawing.Size(vI.View.MainControl.Width, vI.View.MainControl.Height));
            this.SetProperty("Location", new System.Drawing.Point(vI.View.MainControl.Left, vI.View.MainControl.Top));
            // Runs after the resize so the dynamic region grows to at least the new width and
            // height.
            this.vI.EnsureAdornerIntegrity();
        }

        private void SetProperty(string propertyName, object value)
        {
            var property = TypeDescriptor.GetProperties(this.vI.View.MainControl)[propertyName];
            property.SetValue(this.vI.View.MainControl, value);
        }

        public void CancelProperties() { }
        public void CloseProperties() { }
    }
}
