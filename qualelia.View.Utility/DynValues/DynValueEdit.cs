using System;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;

namespace qualelia.View.Utility
{
    public partial class RepositoryItemDynValueEdit
    {
        internal const string DynValueEditorName = "DynValueEdit";

        static RepositoryItemDynValueEdit() { Register(); }

        public static new void Register()
        {
            RepositoryItemChannelTreeEdit.Register();
            if (EditorRegistrationInfo.Default.Editors[DynValueEditorName] == null)
                EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(DynValueEditorName, typeof(DynValueEdit), typeof(RepositoryItemDynValueEdit),
                    typeof(PopupBaseEditViewInfo), new ButtonEditPainter(), true));
        }

        public override string EditorTypeName => DynValueEditorName;

        public new DynValueEdit CreateEditor() => (DynValueEdit)base.CreateEditor();

        /// <summary>The text box shows a DynValueSettings as its display text (number or channel name).</summary>
        protected override string FormatValue(DevExpress.Utils.FormatInfo format, object editValue)
            => editValue is DynValueSettings ? GetDisplayText(format, editValue) : base.FormatValue(format, editValue);
    }

    /// <summary>
    /// Edits a DynValueSettings: a number typed in the box gives a static value, a channel picked in
    /// the drop-down tree of its repository item gives a channel value (keeping the default value).
    /// </summary>
    public class DynValueEdit : ChannelTreeEdit
    {
        static DynValueEdit()
        {
            RepositoryItemDynValueEdit.Register();
        }

        public override string EditorTypeName => RepositoryItemDynValueEdit.DynValueEditorName;

        public new RepositoryItemDynValueEdit Properties => base.Properties as RepositoryItemDynValueEdit;

        /// <summary>Limits of a static value; DynValue gives a typed value outside them clamped.</summary>
        public double MinValue { get; set; } = double.MinValue;
        public double MaxValue { get; set; } = double.MaxValue;

        public DynValueSettings DynValue
        {
            get
            {
                DynValueSettings s = EditValue as DynValueSettings ?? new DynValueSettings(Properties?.DefaultValue ?? 0.0);
                if (s.IsStatic() && (s.DefaultValue < MinValue || s.DefaultValue > MaxValue))
                {
                    s = s.Clone();
                    s.DefaultValue = Math.Max(MinValue, Math.Min(MaxValue, s.DefaultValue));
                }
                return s;
            }
            set { EditValue = value; }
        }

        bool opening;

        /// <summary>
        /// The tree opens on the channel of the value. The node a tree selects by itself when it gets
        /// the focus on opening is no pick: the popup stays open until the user picks one.
        /// </summary>
        public override void ShowPopup()
        {
            DynValueSettings s = EditValue as DynValueSettings;
            if (Properties?.ChannelTree != null && s != null && !s.IsStatic())
                Properties.ChannelTree.SelectedChannel = s.ChannelId;
            opening = true;
            try { base.ShowPopup(); }
            finally { opening = false; }
            if (Properties != null) Properties.PendingId = null;
        }

        protected override void ClosePopup(DevExpress.XtraEditors.PopupCloseMode closeMode)
        {
            if (!opening) base.ClosePopup(closeMode);
        }

        /// <summary>A channel id picked in the tree becomes the channel of the value.</summary>
        protected override void AcceptPopupValue(object value)
        {
            string id = value as string;
            if (id == null)
            {
                if (value is DynValueSettings) base.AcceptPopupValue(value);
                return;
            }
            DynValueSettings s = DynValue.Clone();
            s.ChannelId = id;
            base.AcceptPopupValue(s);
        }
    }
}
