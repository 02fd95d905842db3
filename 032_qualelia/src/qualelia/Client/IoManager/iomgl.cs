/*
 * Drop-down editor that switches a CPQUMainsSignalling value between enabled and disabled using
 * translated Enabled and Disabled texts. When the pick matches the current state, the original
 * value is returned. Otherwise a clone with Enabled flipped is returned, so the incoming object is
 * never changed.
 */
using System;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;
using qualelia.Utility;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    class iomgl : iocaut
    {
        internal iomgl(iomgp pqu)
        {
            ipqu = pqu;
        }

        /// <summary>
        /// Any value that is not a CPQUMainsSignalling is returned unchanged.
        /// </summary>
        public object ionn(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            var u = value as IoConfiguration.CPQUMainsSignalling;
            if (u != null)
            {
                var EnabledStr = iocah.ioca("Enabled");
                var DisabledStr = iocah.ioca("Disabled");
                using (var flb = new ListBox())
                {
                    flb.Items.Add(EnabledStr);
                    flb.Items.Add(DisabledStr);
                    // Index 0 is the Enabled text and index 1 the Disabled text, and this order is
                    // what the string comparison below relies on.
                    if (u.Enabled)
                        flb.SelectedIndex = 0;
                    else
                        flb.SelectedIndex = 1;
                    // Attached after the preselection so that it does not close the drop-down
                    // immediately.
                    flb.SelectedIndexChanged += OnSelectedIndexChanged;
                    edSvc.DropDownControl(flb);
                    flb.SelectedIndexChanged -= OnSelectedIndexChanged;
                    var item = flb.SelectedItem as string;
                    if (item == null)
                        return value;

                    // The pick is recognised by comparing it with the translated text. For
                    // example, with Enabled currently false and the Enabled text picked, a clone
                    // with Enabled true is returned.
                    if (item == EnabledStr)
                    {
                        if (u.Enabled)
                            return value;
                        else
                        {
                            var toReturn = u.Clone();
                            toReturn.Enabled = true;
                            return toReturn;
                        }
                    }
                    else
                    {
                        if (!u.Enabled)
                            return value;
                        else
                        {
                            var toReturn = u.Clone();
                            toReturn.Enabled = false;
                            return toReturn;
                        }
                    }
                }
            }
            else
                return value;
            
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if ((sender as ListBox).SelectedItem != null)
            {
                edSvc.CloseDropDown();
            }
        }

        private iomgp ipqu;
        private IWindowsFormsEditorService edSvc;
    }
}
