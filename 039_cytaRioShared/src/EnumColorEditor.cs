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

    public class EnumColorEditor<EnumType> : UITypeEditor
    {
        /// <summary>
        /// flag to determine if converter is editing or not
        /// </summary>
        protected bool bEditing; 

        /// <summary>
        /// List of enums that will show up in a different color
        /// </summary>
        protected List<EnumType> coloredEnums;        

        /// <summary>The listbox containing the list of properties</summary>
        protected ListBox listBox;        

        /// <summary>    
        /// Object to reperesent the selected item    
        /// </summary>    
        private IWindowsFormsEditorService svc;

        /// <summary>    
        /// Color used to render the custom enums
        /// </summary> 
        public static System.Drawing.Color Color = System.Drawing.Color.Red;

        /// <summary>    
        /// Value that has been selected in the listbox.    
        /// </summary>    
        private EnumType currentValue = default(EnumType);

        /// <summary>
        /// Default constructor
        /// </summary>
        public EnumColorEditor()
        {
            coloredEnums = new List<EnumType>();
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
            // Values of another type are handed back unchanged and no drop-down opens.
            if(!(value is EnumType))
            {
                return value;
            }
            svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            listBox = new ListBox();
            listBox.DrawMode = DrawMode.OwnerDrawFixed;
            listBox.DrawItem += new DrawItemEventHandler(listBox_DrawItem);
            // Every member of the enum is listed in declaration order, colored or not.
            foreach (EnumType enumStr in System.Enum.GetValues(typeof(EnumType)))
            {
                listBox.Items.Add(enumStr);
            }
            this.currentValue = (EnumType)value;

            // Selecting before subscribing keeps the initial selection from closing the drop-down
            // at once.
            if (listBox.Items.Contains(currentValue))
            {
                listBox.SelectedItem = value;
            }
            listBox.SelectedIndexChanged += new System.EventHandler(this.ListBox_SelectedIndexChanged);
            // Blocks until the drop-down closes, by selection or by the user leaving it.
            svc.DropDownControl(listBox);
            // Unsubscribing before Clear stops the item removal from firing the handler and
            // overwriting currentValue.
            listBox.SelectedIndexChanged -= new System.EventHandler(this.ListBox_SelectedIndexChanged);
            listBox.Items.Clear();
            listBox.Dispose();
            listBox = null;
            svc = null;
            // If nothing was picked, the value passed in is returned.
            return currentValue;
        }
        private void  listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if(e.Index < 0)
            {
                return;
            }
            ListBox l = (ListBox)sender;
            EnumType item = (EnumType)l.Items[e.Index];
            // Colored items get a cross in a 20 pixel strip at the left and their text is shifted
            // right by that width.
            bool bPaintCross = this.coloredEnums.Contains(item);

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
            object o = l.Items[e.Index];
            string text = null;
            if (o is EnumType)
            {
                text = EnumUtilityShared.GetStringByEnum((EnumType)o);

            }
            else
            {
                //find string of item
                text = o.ToString();
            }
            SolidBrush b = new SolidBrush(e.ForeColor);
            // Text uses the normal fore color; only the cross is red.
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
            // Also runs for selection by keyboard, so arrow keys commit and close at once.
            this.currentValue = (EnumType)this.listBox.SelectedItem;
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
            // Only the values listed in coloredEnums get a painted preview in the grid.
            if (!(gi.Value is EnumType))
            {
                return false;
            }
            EnumType val = (EnumType)gi.Value;
            return this.coloredEnums.Contains(val);
        }
        /// <summary>
        /// Returns the colored signs if current value is potenetially uncompatible with the host 
        /// </summary>
        /// <param name="e">The rendering information.</param>
        public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
        {
            if (e.Value is EnumType)
            {
                EnumType currentValue = (EnumType)e.Value;
                if (this.coloredEnums.Contains(currentValue))
                {
                    //paint cross
                    CrossPainter.PaintCross(e.Graphics, e.Bounds, Color, false);
                }

            }
            base.PaintValue(e);
        }
        /// <summary>
        /// Adds an enum value that will show up in red when being shown
        /// </summary>
        /// <param name="enumType"></param>
        public void AddColoredEnum(EnumType enumType)
        {
            // Duplicates are allowed; Contains still finds the value.
            this.coloredEnums.Add(enumType);
        }
    }
}
