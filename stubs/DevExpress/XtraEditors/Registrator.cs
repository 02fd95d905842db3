// Stand-in for DevExpress.XtraEditors.Registrator: the table of editor kinds (editor, repository item,
// view info, painter) by name; own code written from the callers in this tree.
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>Names the static method that registers a user repository item.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UserRepositoryItem : Attribute
    {
        public UserRepositoryItem(string registerMethodName) { RegisterMethodName = registerMethodName; }
        public string RegisterMethodName { get; }
    }

    public enum EditImageIndexes { TextEdit, ButtonEdit, MemoEdit, SpinEdit, PopupContainerEdit, ComboBoxEdit, CheckEdit }

    public class EditorClassInfo
    {
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, BaseEditPainter painter,
            bool designTimeVisible, EditImageIndexes imageIndex, Type accessibleType)
        {
            Name = name; EditorType = editorType; PropertiesType = propertiesType; ViewInfoType = viewInfoType;
            Painter = painter ?? new BaseEditPainter(); DesignTimeVisible = designTimeVisible; ImageIndex = imageIndex; AccessibleType = accessibleType;
        }
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, BaseEditPainter painter, bool designTimeVisible)
            : this(name, editorType, propertiesType, viewInfoType, painter, designTimeVisible, EditImageIndexes.TextEdit, null) { }

        public string Name { get; }
        public Type EditorType { get; }
        public Type PropertiesType { get; }
        public Type ViewInfoType { get; }
        public BaseEditPainter Painter { get; }
        public bool DesignTimeVisible { get; }
        public EditImageIndexes ImageIndex { get; }
        public Type AccessibleType { get; }

        public BaseEdit CreateEditor() => (BaseEdit)Activator.CreateInstance(EditorType);
        public RepositoryItem CreateRepositoryItem() => (RepositoryItem)Activator.CreateInstance(PropertiesType);
        public BaseEditViewInfo CreateViewInfo(RepositoryItem item)
        {
            Type t = ViewInfoType ?? typeof(BaseEditViewInfo);
            return (BaseEditViewInfo)Activator.CreateInstance(t, item);
        }
    }

    public class EditorClassInfoCollection
    {
        readonly Dictionary<string, EditorClassInfo> items = new Dictionary<string, EditorClassInfo>();
        /// <summary>Adds the kind; a kind registered again under the same name replaces the earlier one.</summary>
        public void Add(EditorClassInfo info) { lock (items) items[info.Name] = info; }
        public EditorClassInfo this[string name]
        {
            get { lock (items) return name != null && items.TryGetValue(name, out var i) ? i : null; }
        }
        public int Count { get { lock (items) return items.Count; } }
    }

    public class EditorRegistrationInfo
    {
        static readonly EditorRegistrationInfo defaultInfo = new EditorRegistrationInfo();
        public static EditorRegistrationInfo Default => defaultInfo;
        public EditorClassInfoCollection Editors { get; } = new EditorClassInfoCollection();

        /// <summary>
        /// Only these fifteen kinds are registered, so the indexer gives null for any other name.
        /// The DevExpress default registration also holds further kinds, such as LookUpEdit and
        /// TimeEdit.
        /// </summary>
        EditorRegistrationInfo()
        {
            Reg("TextEdit", typeof(TextEdit), typeof(RepositoryItemTextEdit), typeof(TextEditViewInfo), new TextEditPainter());
            Reg("ButtonEdit", typeof(ButtonEdit), typeof(RepositoryItemButtonEdit), typeof(ButtonEditViewInfo), new ButtonEditPainter());
            Reg("PopupBaseEdit", typeof(PopupBaseEdit), typeof(RepositoryItemPopupBase), typeof(PopupBaseEditViewInfo), new ButtonEditPainter());
            Reg("PopupContainerEdit", typeof(PopupContainerEdit), typeof(RepositoryItemPopupContainerEdit), typeof(PopupBaseEditViewInfo), new ButtonEditPainter());
            Reg("ComboBoxEdit", typeof(ComboBoxEdit), typeof(RepositoryItemComboBox), typeof(ComboBoxViewInfo), new ButtonEditPainter());
            Reg("ImageComboBoxEdit", typeof(ImageComboBoxEdit), typeof(RepositoryItemImageComboBox), typeof(ComboBoxViewInfo), new ButtonEditPainter());
            Reg("CheckedComboBoxEdit", typeof(CheckedComboBoxEdit), typeof(RepositoryItemCheckedComboBoxEdit), typeof(PopupBaseEditViewInfo), new ButtonEditPainter());
            Reg("DateEdit", typeof(DateEdit), typeof(RepositoryItemDateEdit), typeof(PopupBaseEditViewInfo), new ButtonEditPainter());
            Reg("ColorEdit", typeof(ColorEdit), typeof(RepositoryItemColorEdit), typeof(PopupBaseEditViewInfo), new ButtonEditPainter());
            Reg("MemoEdit", typeof(MemoEdit), typeof(RepositoryItemMemoEdit), typeof(MemoEditViewInfo), new MemoEditPainter());
            Reg("SpinEdit", typeof(SpinEdit), typeof(RepositoryItemSpinEdit), typeof(ButtonEditViewInfo), new ButtonEditPainter());
            Reg("CheckEdit", typeof(CheckEdit), typeof(RepositoryItemCheckEdit), typeof(CheckEditViewInfo), new CheckEditPainter());
            Reg("ProgressBarControl", typeof(ProgressBarControl), typeof(RepositoryItemProgressBar), typeof(ProgressBarViewInfo), new ProgressBarPainter());
            Reg("ImageEdit", typeof(ImageEdit), typeof(RepositoryItemImageEdit), typeof(PopupBaseEditViewInfo), new ButtonEditPainter());
            Reg("RadioGroup", typeof(RadioGroup), typeof(RepositoryItemRadioGroup), typeof(BaseEditViewInfo), new BaseEditPainter());
        }

        void Reg(string name, Type edit, Type item, Type viewInfo, BaseEditPainter painter)
            => Editors.Add(new EditorClassInfo(name, edit, item, viewInfo, painter, true));
    }
}
