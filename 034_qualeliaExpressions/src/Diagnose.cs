/*
 * Shows a dialog that diagnoses an expression. When the form loads, a non-null expression item
 * writes its own node tree into the tree view. Otherwise each line of the given error text becomes
 * a node with the unknown-expression icon. A fixed legend list explains the icons.
 * DiagnoseTreeImageList builds its image lists from embedded bitmap strips on first access and
 * keeps them in static fields, and its integer fields are image indices that tree-building code
 * passes to TreeNode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace qualelia.Expressions
{
    public class DiagnoseForm : Form
    {
        private TreeView treeView1;
        private ListView listView1;
        private Label label1;
        private Button button1;
        private Container components = null;
        /// <summary>
        /// The item and error text are only stored by the constructor and read in
        /// DiagnoseForm_Load, so the tree is filled when the form first loads, not when it is
        /// constructed.
        /// </summary>
        private IExpressionItem item;
        private string error;
        public DiagnoseForm(IExpressionItem item, string error)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.item = item;
            this.error = error;
            // The legend uses 16x16 images and the tree uses 37x16 images, so each control gets
            // its own list.
            listView1.SmallImageList = DiagnoseTreeImageList.LegendList;
            treeView1.ImageList = DiagnoseTreeImageList.List;

            listView1.Items.Clear();
            // Each entry's second argument is its image index in LegendList, so the order of texts
            // here has to follow the order of images in the legend strip.
            listView1.Items.AddRange(
                new ListViewItem[] { 
                    	new ListViewItem(Utility.Localizer.GetString("DiagTimeBasedLoadOk"), 0),
                        new ListViewItem(Utility.Localizer.GetString("DiagTimeBasedLoadNok"), 1),
                        new ListViewItem(Utility.Localizer.GetString("DiagUnknown"), 2),
                        new ListViewItem(Utility.Localizer.GetString("DiagCircular"), 3),
                        new ListViewItem(Utility.Localizer.GetString("DiagExpression"), 4),
                        new ListViewItem(Utility.Localizer.GetString("DiagAmbiguous"), 5)
                    });
            this.AcceptButton = this.button1;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The components container is only disposed when disposing is true, that is, when
            // Dispose was called explicitly and not from a finalizer.
            if (disposing)
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagnoseForm));
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.listView1 = new System.Windows.Forms.ListView();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.ItemHeight = 16;
            this.treeView1.Name = "treeView1";
            this.treeView1.ShowRootLines = false;
            this.treeView1.TabStop = false;
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.AutoArrange = false;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.List;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // DiagnoseForm
            // 
            this.AcceptButton = this.button1;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.treeView1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiagnoseForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DiagnoseForm_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void button1_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a form shown with ShowDialog closes it and returns OK to the
            // caller.
            this.DialogResult=DialogResult.OK;
        }

        private void DiagnoseForm_Load(object sender, EventArgs e)
        {
            // A diagnosable item takes priority; the error text is only shown when there is no
            // item.
            if (item != null)
            {
                // Layout is suspended while the whole tree is added, then everything is expanded
                // and nothing is left selected, so the user sees the full tree with no highlight.
                treeView1.SuspendLayout();
                // A fresh empty list is the starting id history that the item passes down through
                // its recursive Diagnose calls.
                item.Diagnose(treeView1.Nodes, new List<string>());
                treeView1.ExpandAll();
                treeView1.SelectedNode = null;
                treeView1.ResumeLayout(true);
            }
            else if (!string.IsNullOrEmpty(error))
            {
                // Empty lines are dropped, so "a\r\n\r\nb" yields exactly two nodes, "a" and "b".
                string[] errors = error.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var str in errors)
                {
                    treeView1.Nodes.Add(new TreeNode(str, DiagnoseTreeImageList.ExprUnknown, DiagnoseTreeImageList.ExprUnknown));
                }
            }
        }
    }

    /// <summary>
    /// Shared image lists and image-index constants for the diagnosis tree, the legend and function
    /// lists.
    /// </summary>
    public class DiagnoseTreeImageList
    {
        private static ImageList list = null;
        private static ImageList legendList = null;
        private static ImageList functionList = null;

        public static ImageList List
        {
            get
            {
                // Built on the first read and reused for every later read, so all trees share one
                // ImageList instance.
                if (list == null)
                {
                    Bitmap png = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(DiagnoseTreeImageList)).GetManifestResourceStream("qualelia.Expressions.diagtree.png"));
                    
                    list = new ImageList();
                    list.TransparentColor = System.Drawing.Color.Magenta;
                    list.ImageSize = new System.Drawing.Size(37, 16);
                    // AddStrip cuts the bitmap into consecutive images of ImageSize width, so a
                    // strip 37 times n pixels wide gives n icons, with Magenta pixels drawn
                    // transparent.
                    list.Images.AddStrip(png);
                }
                return list;
            }
        }
        public static ImageList LegendList
        {
            get
            {
                if (legendList == null)
                {
                    Bitmap png = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(DiagnoseTreeImageList)).GetManifestResourceStream("qualelia.Expressions.legenddiagtree.bmp"));
                    
                    legendList = new ImageList();
                    legendList.TransparentColor = System.Drawing.Color.Magenta;
                    legendList.ImageSize = new System.Drawing.Size(16, 16);
                    legendList.Images.AddStrip(png);
                }
                return legendList;
            }
        }
        public static ImageList FunctionList
        {
            get
            {
                if (functionList == null)
                {
                    Bitmap png = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(DiagnoseTreeImageList)).GetManifestResourceStream("qualelia.Expressions.functionTree.bmp"));

                    functionList = new ImageList();
                    functionList.TransparentColor = System.Drawing.Color.Magenta;
                    functionList.ImageSize = new System.Drawing.Size(16, 16);
                    functionList.Images.AddStrip(png);
                }
                return functionList;
            }
        }
        /// <summary>
        /// Indices come in groups of six (time ok, length ok, time not ok, length not ok, unknown,
        /// license): analog 0 to 5, digital 6 to 11, multi 12 to 17, expression 18 to 23.
        /// </summary>
        public static readonly int TimeAnalogOk =0;
        public static readonly int LengthAnalogOk=1;
        public static readonly int TimeAnalogNok=2;
        public static readonly int LengthAnalogNok=3;
        public static readonly int AnalogUnknown=4;
        public static readonly int AnalogLicense=5;
        public static readonly int TimeDigitalOk=6;
        public static readonly int LengthDigitalOk=7;
        public static readonly int TimeDigitalNok=8;
        public static readonly int LengthDigitalNok=9;
        public static readonly int DigitalUnknown=10;
        public static readonly int DigitalLicense=11;
        public static readonly int TimeMultiOk=12;
        public static readonly int LengthMultiOk=13;
        public static readonly int TimeMultiNok=14;
        public static readonly int LengthMultiNok=15;
        public static readonly int MultiUnknown=16;
        public static readonly int MultiLicense=17;
        public static readonly int TimeExprOk=18;
        public static readonly int LengthExprOk=19;
        public static readonly int TimeExprNok=20;
        public static readonly int LengthExprNok=21;
        public static readonly int ExprUnknown=22;
        public static readonly int ExprLicense=23;
        public static readonly int Const=24;
        public static readonly int Math=25;
        public static readonly int MathUnknown=26;
        public static readonly int FilterOk=27;
        public static readonly int FilterNok=28;
        public static readonly int FilterLicense=29;
        public static readonly int CircularRef = 30;
        public static readonly int TooComplex = 31;
        public static readonly int PlaceholderOk=32;
        public static readonly int PlaceholderNok=33;

        /// <summary>
        /// These share the values 0 and 1 with TimeAnalogOk and LengthAnalogOk, so code comparing
        /// index values cannot tell them apart.
        /// </summary>
        public static readonly int TechnoOk=0;
        public static readonly int TechnoNok=1;

        /// <summary>
        /// Continues the numbering after PlaceholderNok at 33.
        /// </summary>
        public static readonly int Ambiguous = 34;
    }
}
