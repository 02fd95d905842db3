/*
 * Shows a dialog for renaming one control library item while previewing it. The constructor builds
 * the controls and deserializes the item's stored control into a live view inside a black preview
 * panel. It then centers that view and fills the name box and caption with the item's current
 * name. Enter or OK goes through Save, which writes the name back to the LibraryControl only when
 * it is not blank. Escape or Cancel leave the name unchanged. The dialog closes when DialogResult
 * is set, so the caller reads OK or Cancel after a modal show.
 */
namespace qualelia.Client.View.Plr.Designer.Toolbox.Library.UI
{
    using qualelia.Client.View.Plr.Designer.Serialization;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ControlLibraryItemPropertiesForm : Form
    {
        /// <summary>
        /// Pairs a preview control with the size recorded in the serialized control it was built
        /// from.
        /// </summary>
        private struct PreviewControl
        {
            public Control Control;
            public Size Size;
        }

        private readonly IViewHost3 viewHost;
        private readonly LibraryControl control;

        private readonly List<PreviewControl> previewControls = new List<PreviewControl>();
        private IContainer components = null;
        private Label label1;
        private TextBox tbName;
        private Button btOk;
        private Button btCancel;
        private Panel panelPreview;

        public ControlLibraryItemPropertiesForm(IViewHost3 viewHost, LibraryControl control)
        {
            this.viewHost = viewHost;
            this.control = control;

            // InitializeComponent must run first because the preview step adds to panelPreview,
            // which it creates. Positioning then needs the preview to be in the list already.
            this.InitializeComponent();
            this.CreatePreviewControls();
            this.PositionPreviewControls();
            this.tbName.Text = control.Name;
            this.Text = control.Name;
        }

        private void CreatePreviewControls()
        {
            // Deserialization goes through the view host so the preview is a real view, and only
            // its MainControl is shown.
            var c = new ControlDeserializer(this.viewHost);
            var view = c.Deserialize(this.control.Control);
            this.panelPreview.Controls.Add(view.MainControl);
            this.previewControls.Add(new PreviewControl
            {
                Control = view.MainControl,
                Size = this.control.Control.Size,
            });
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            this.Save();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void tbName_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.Save();
            }

            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void ControlLibraryItemPropertiesForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void Save()
        {
            // A blank or whitespace-only name counts as a cancel, so the item is never renamed to
            // an empty name. For example, "  " returns Cancel and keeps the old name.
            if (!string.IsNullOrWhiteSpace(this.tbName.Text))
            {
                this.control.Name = this.tbName.Text;
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void ControlLibraryItemPropertiesForm_Resize(object sender, EventArgs e)
        {
            this.PositionPreviewControls();
        }

        private void PositionPreviewControls()
        {
            foreach (var previewControl in this.previewControls)
            {
                // Centers each preview in the panel's client area using integer halves. A 300-wide
                // panel and a 100-wide control give Left = 150 - 50 = 100. A control wider than
                // the panel gets a negative offset, so it stays centered and is clipped on both
                // sides.
                previewControl.Control.Left = (this.panelPreview.ClientSize.Width / 2) - (previewControl.Control.Width / 2);
                previewControl.Control.Top = (this.panelPreview.ClientSize.Height / 2) - (previewControl.Control.Height / 2);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlLibraryItemPropertiesForm));
            this.label1 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbName_KeyUp);
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // panelPreview
            // 
            resources.ApplyResources(this.panelPreview, "panelPreview");
            this.panelPreview.BackColor = System.Drawing.Color.Black;
            this.panelPreview.Name = "panelPreview";
            // 
            // ControlLibraryItemPropertiesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelPreview);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ControlLibraryItemPropertiesForm";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ControlLibraryItemPropertiesForm_KeyUp);
            this.Resize += new System.EventHandler(this.ControlLibraryItemPropertiesForm_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
