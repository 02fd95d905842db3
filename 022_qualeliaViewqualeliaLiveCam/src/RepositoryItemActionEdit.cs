/*
 * Defines a DevExpress button editor named "ActionEdit" whose text area shows an ActionSettings
 * value drawn by the value itself. RegisterEdit adds the editor, its repository item, view info
 * and painter to the default registry, and both static constructors call it so registration
 * happens whichever class is used first.
 */
using System.Drawing;

using DevExpress.Utils.Drawing;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ButtonsPanelControl;


namespace qualelia.View.qualeliaLiveCam
{
    [UserRepositoryItem("RegisterEdit")]
    class RepositoryItemActionEdit : RepositoryItemButtonEdit
    {

        static RepositoryItemActionEdit()
        {
            RegisterEdit();
        }
        public static void RegisterEdit()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo("ActionEdit",
                typeof(ActionEdit), typeof(RepositoryItemActionEdit), typeof(ButtonEditViewInfo),
                new ActionEditPainter(), false,
                EditImageIndexes.ButtonEdit,
                typeof(DevExpress.Accessibility.ButtonEditAccessible)));
        }
        /// <summary>
        /// Text entry is disabled so typing cannot change the value.
        /// </summary>
        public RepositoryItemActionEdit()
        {
            TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        }
        /// <summary>
        /// Must match the name passed to RegisterEdit so the editor resolves to this registration.
        /// </summary>
        public override string EditorTypeName
        {
            get { return "ActionEdit"; }
        }
    }
    class ActionEdit : DevExpress.XtraEditors.ButtonEdit
    {
        static ActionEdit()
        {
            RepositoryItemActionEdit.RegisterEdit();
        }
        public ActionEdit()
        {

        }
        public override string EditorTypeName
        {
            get { return "ActionEdit"; }
        }
    }
    class ActionEditPainter : DevExpress.XtraEditors.Drawing.ButtonEditPainter
    {
        /// <summary>
        /// Replaces the base text drawing: an ActionSettings edit value paints itself with the
        /// foreground colour, font and bounds, and any other value leaves the text area blank.
        /// </summary>
        protected override void DrawText(ControlGraphicsInfoArgs info)
        {
            BaseEditViewInfo Info = info.ViewInfo as BaseEditViewInfo;
            ActionSettings actionSettings = Info.EditValue as ActionSettings;
            if (actionSettings != null)
            {
                Brush brush = info.Cache.GetSolidBrush(Info.Appearance.ForeColor);
                actionSettings.Paint(info.Graphics, brush, Info.Appearance.Font, info.Bounds);
            }
        }
    }
}
