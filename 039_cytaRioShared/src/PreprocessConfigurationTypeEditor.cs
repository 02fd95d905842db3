/*
 * Drop-down editor offering the two PreprocessConfigurationType choices, Simple and Advanced.
 * EditValue shows a list box with the current value selected. Picking an entry stores it in the
 * result field and closes the drop-down, and closing without picking returns the original value.
 */
using cytaRio.Shared.Preprocessing;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace cytaRio.Shared
{
    public class PreprocessConfigurationTypeEditor : UITypeEditor
    {
        private IWindowsFormsEditorService svc;
        private ListBox listBox;
        /// <summary>
        /// Starts as the incoming value and is overwritten only by the selection handler.
        /// </summary>
        private object result;
        
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            result = value;

            svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            listBox = new ListBox();
            

            listBox.Items.Add(PreprocessConfigurationType.Simple);
            listBox.Items.Add(PreprocessConfigurationType.Advanced);
            listBox.SelectedItem = value;

            // Subscribed after the initial selection is set, so preselecting the current value
            // does not close the drop-down at once.
            listBox.SelectedIndexChanged += new EventHandler(listBox_SelectedIndexChanged);
            svc.DropDownControl(listBox);

            listBox.SelectedIndexChanged -= new EventHandler(listBox_SelectedIndexChanged);
            listBox.Items.Clear();
            listBox.Dispose();
            listBox = null;

            return result;
        }

        private void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns early once the list has been torn down or when no editor service was found.
            if (listBox == null || svc == null)
            {
                return;
            }
            var type = (PreprocessConfigurationType)listBox.SelectedItem;

            result = type;

            svc.CloseDropDown();
        }
    }
}
