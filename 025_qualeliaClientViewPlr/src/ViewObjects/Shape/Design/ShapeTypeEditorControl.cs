/*
 * Drop-down list for choosing a shape type. The list index is cast to ShapeType and back, so the
 * item order Rectangle, Line, Ellipse, Polygon has to match the enum's numeric values. Picking an
 * item stores the type in ShapeType and closes the drop-down through the editor service.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.Design
{
    public class ShapeTypeEditorControl : UserControl
    {
        private readonly IWindowsFormsEditorService editorService;

        private IContainer components;
        private ListBox lbShapeType;

        public ShapeType ShapeType { get; private set; }

        public ShapeTypeEditorControl()
        {
            InitializeComponent();
        }

        public ShapeTypeEditorControl(ShapeType shapeType, IWindowsFormsEditorService editorService)
        {
            InitializeComponent();
            ShapeType = shapeType;
            this.editorService = editorService;

            lbShapeType.SelectedIndex = (int) shapeType;
        }

        private void lbShapeType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ShapeType = (ShapeType) lbShapeType.SelectedIndex;
            editorService.CloseDropDown();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbShapeType = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lbShapeType
            // 
            this.lbShapeType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbShapeType.FormattingEnabled = true;
            this.lbShapeType.Items.AddRange(new object[] {
            "Rectangle",
            "Line",
            "Ellipse",
            "Polygon"});
            this.lbShapeType.Location = new System.Drawing.Point(0, 0);
            this.lbShapeType.Name = "lbShapeType";
            this.lbShapeType.Size = new System.Drawing.Size(102, 90);
            this.lbShapeType.TabIndex = 0;
            this.lbShapeType.SelectedIndexChanged += new System.EventHandler(this.lbShapeType_SelectedIndexChanged);
            // 
            // ShapeTypeEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbShapeType);
            this.Name = "ShapeTypeEditorControl";
            this.Size = new System.Drawing.Size(102, 90);
            this.ResumeLayout(false);
        }
    }
}
