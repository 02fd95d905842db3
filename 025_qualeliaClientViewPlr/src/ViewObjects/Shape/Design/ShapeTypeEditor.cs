/*
 * Lets a property grid edit a ShapeType through a drop-down: EditValue shows a
 * ShapeTypeEditorControl and returns the type that control holds afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.Design
{
    class ShapeTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Kept between calls, so a call whose provider is null reuses the service found by an
        /// earlier call.
        /// </summary>
        IWindowsFormsEditorService editorService;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider != null)
                editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            if (editorService == null)
                return value;

            var control = new ShapeTypeEditorControl((ShapeType) value, editorService);

            editorService.DropDownControl(control);

            value = control.ShapeType;

            return value;
        }
    }
}
