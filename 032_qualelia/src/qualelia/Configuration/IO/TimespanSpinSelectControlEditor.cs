using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace qualelia.Configuration.IO
{
    /// <summary>
    /// Editor for timespan properties using a drop down spin control
    /// </summary>
    public class TimespanSpinSelectControlEditor : CMaskEditorLauncher, IDisposable
    {
        private IWindowsFormsEditorService _service = null;
        /// <summary>
        /// Cache the control for performance.
        /// </summary>
        private CTimespanSpinControl _control;

        /// <summary>
        /// Constructor
        /// </summary>
        public TimespanSpinSelectControlEditor() : base()
        {
            // One control is reused for every edit.
            this._control = new CTimespanSpinControl();
        }
        /// <summary>
        /// Gets the edit value.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.PropertyDescriptor != null &&
                context.PropertyDescriptor.IsReadOnly)
            {
                return value;
            }

            if (provider == null)
                return value;

            _service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (_service == null)
                return value; // failed
            // Value must be a boxed TimeSpan; any other type, or null, throws here.
            this._control.Value = (TimeSpan)value;
            _service.DropDownControl(_control);

            // Always read back from the control, so seconds are dropped even if the user changed
            // nothing.
            return this._control.Value;
        }

        /// <summary>
        /// Releases all resource used by this instance
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_control != null)
                    _control.Dispose();

                _control = null;
            }
            catch (Exception)
            {
                //explicitly do nothing
            }
        }

    }
}
