using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace cytaRio.Shared
{
    /// <summary>
    /// An editor based on a drop down list that has some colored item that
    /// are only editable!! This means new user defined types will not be added to the list 
    /// </summary>
    public class IntColorEditor : UITypeEditor
    {
        /// <summary>
        /// flag to determine if converter is editing or not
        /// </summary>
        protected bool bEditing;

        /// <summary>
        /// List of integers that will show up in a different color
        /// </summary>
        protected List<int> coloredIntegers;

        /// <summary>
        /// List of all integers shown in the list
        /// </summary>
        protected List<int> allIntegers;

        /// <summary>The listbox containing the list of properties</summary>
        protected ListBox listBox;

        /// <summary>    
        /// Object to reperesent the selected item    
        /// </summary>    
        private IWindowsFormsEditorService svc;

        /// <summary>    
        /// Color used to render the custom integers
        /// </summary> 
        public static System.Drawing.Color Color = System.Drawing.Color.Red;

        /// <summary>    
        /// Value that has been selected in the listbox.    
        /// </summary>    
        private int currentValue = default(int);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="allIntegers"></param>
        public IntColorEditor(List<int> allIntegers)
        {
            // The list passed in is kept, not copied, so the caller's later changes show in the
            // drop-down.
            this.coloredIntegers = new List<int>();
            this.allIntegers = allIntegers;
        }

        /// <summary>    
        /// GetEditStyle override.   Returns Drop Down for editing type.    
        /// </summary>    
        /// <param name="context">Context for editing.</param>    
        /// <returns></returns>    
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>    
        /// EditValue override.   Places the drop-down list into the 
        /// Properties dialog box    
        /// </summary>    
        /// <param name="context">Context object for editing.</param>    
        /// <param name="provider">Service provider.</param>    
        /// <param name="value">Current value.</param>    
        /// <returns>Returns the new value.</returns>    
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            if (!(value is int))
            {
                return value;
            }
            svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            listBox = new ListBox();
            listBox.DrawMode = DrawMode.OwnerDrawFixed;
            listBox.DrawItem += new DrawItemEventHandler(listBox_DrawItem);
            // Items appear in list order, unsorted and with any duplicates.
            foreach (int enumInt in this.allIntegers)
            {
                listBox.Items.Add(enumInt);
            }
            this.currentValue = (int)value;

            // Selecting before subscribing keeps the initial selection from closing the drop-down.
            if (listBox.Items.Contains(currentValue))
            {
                listBox.SelectedItem = value;
            }
            listBox.SelectedIndexChanged += new System.EventHandler(this.ListBox_SelectedIndexChanged);
            // Blocks until the drop-down closes.
            svc.DropDownControl(listBox);
            // Unsubscribe before Clear so removing items cannot reset currentValue.
            listBox.SelectedIndexChanged -= new System.EventHandler(this.ListBox_SelectedIndexChanged);
            listBox.Items.Clear();
            listBox.Dispose();
            listBox = null;
            svc = null;
            // If nothing was picked, the original value comes back.
            return currentValue;
        }
        private void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }
            ListBox l = (ListBox)sender;
            int item = (int)l.Items[e.Index];
            // Marked items get a 20 pixel cross strip and their text is shifted by that width.
            bool bPaintCross = this.coloredIntegers.Contains(item);

            Color foreColor = bPaintCross ? System.Drawing.Color.Red : e.ForeColor;

            e.DrawBackground();
            int paintMove = bPaintCross ? 20 : 0;

            if (bPaintCross)
            {


                Rectangle r = e.Bounds;
                r.Width = paintMove;

                CrossPainter.PaintCross(e.Graphics, r, foreColor, true);
            }

            //draw text of item
            string text =  l.Items[e.Index].ToString();
            
            SolidBrush b = new SolidBrush(e.ForeColor);
            e.Graphics.DrawString(text, e.Font, b, new System.Drawing.PointF(e.Bounds.X + paintMove, e.Bounds.Y));
            e.DrawFocusRectangle();
        }

        /// <summary>    
        /// SelectedIndexChanged is used to close the dropdown list   
        /// when one is selected with an item in it.    
        /// </summary>    
        /// <param name="sender">The source of the event.</param>    
        /// <param name="e">EventArgs that contains the event data.</param>    
        /// <returns></returns>    
        private void ListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.currentValue = (int)listBox.SelectedItem;
            svc.CloseDropDown();
        }

        /// <summary>    
        /// Obtain current rendering code.   
        /// </summary>    
        /// <param name="context">Object context.</param>    
        /// <returns>Current paint value for rendering.</returns>    
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            GridItem gi = context as GridItem;
            if (gi == null)
            {
                return false;
            }
            // A preview is painted only for integers in the colored list.
            if (!(gi.Value is int))
            {
                return false;
            }
            int val = (int)gi.Value;
            return this.coloredIntegers.Contains(val);
        }
        /// <summary>
        /// Returns the colored signs if current value is potenetially uncompatible with the host 
        /// </summary>
        /// <param name="e">The rendering information.</param>
        public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
        {
            if (e.Value is int)
            {
                int currentValue = (int)e.Value;
                if (this.coloredIntegers.Contains(currentValue))
                {
                    //paint cross
                    CrossPainter.PaintCross(e.Graphics, e.Bounds, Color, false);
                }
                
            }
            base.PaintValue(e);
        }
        /// <summary>
        /// Adds an integer that will show up in red when being shown
        /// </summary>
        /// <param name="val"></param>
        public void AddColoredInt(int val)
        {
            this.coloredIntegers.Add(val);
        }
    }

    public class CrossPainter
    {
        /// <summary>
        /// Draws a box with both diagonals inset by one pixel in color c; with
        /// bPaintEnclosingRectangle a one pixel black frame goes around the full rectangle.
        /// </summary>
        public static void PaintCross(Graphics g, Rectangle r, Color c, bool bPaintEnclosingRectangle)    
        {
            Rectangle r2 = r;
            //paint cross
            Pen pen = new Pen(c, 2);
            // The one pixel inset keeps the two pixel pen inside r.
            r = new Rectangle(r.Left + 1, r.Top + 1, r.Width - 2, r.Height - 2);
            Point p1 = new Point(r.Left, r.Top);
            Point p2 = new Point(r.Right, r.Top);
            Point p3 = new Point(r.Left, r.Bottom);
            Point p4 = new Point(r.Right, r.Bottom);

            //draw cross
            System.Drawing.Drawing2D.GraphicsPath rectPath = new System.Drawing.Drawing2D.GraphicsPath();
            rectPath.AddLines(new Point[] { p1, p2, p4, p3, p1 });
            g.DrawPath(pen, rectPath);


            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddLines(new Point[] { p4, p1 });
            path.AddLines(new Point[] { p2, p3 });
            // Bevel joins keep the diagonal corners from spiking out past the box.
            pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Bevel;
            g.DrawPath(pen, path);

            //paint surrounding rectangle in black
            if (bPaintEnclosingRectangle)
            {
                Pen blackpen = new Pen(System.Drawing.Color.Black, 1);
                // DrawRectangle covers Width + 1 pixels, so shrinking by one keeps the frame
                // inside r.
                r2.Width -= 1;
                r2.Height -= 1;
                g.DrawRectangle(blackpen, r2);
            }
            

        }

    }
}
