using System.Drawing;
using cytaRio.Shared.Gui.Controls.Tree;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using qualelia.IoConfiguration;

namespace qualelia.Module.Common.UserControls
{
    /// <summary>
    /// The settings of the dynamic signal value editor (DynamicSignalValueEdit): the signal tree its popup
    /// shows (_tree), the value a fixed entry starts from (_defaultValue), the id of the tree's node that
    /// stands for a fixed value instead of a signal (_defaultSignal) and the images drawn before a signal
    /// (_signalImage) and before a fixed value (_normalImage). The property grid twin of the grid cell
    /// editor's item RepositoryItemDynamicSignalValueGridEdit.
    /// </summary>
    [UserRepositoryItem("Initialize")]
    public class DynamicSignalValueProperties : RepositoryItemPopupBase
    {
        public CSignalTreeEx _tree;
        public object _defaultValue;
        public SignalId _defaultSignal = new SignalId(SignalId.Unassigned.CompactNr - 1);
        public Image _signalImage = qualelia.View.Utility.Properties.Resources.signal_trans;
        public Image _normalImage = qualelia.View.Utility.Properties.Resources.staticValueImage;

        static DynamicSignalValueProperties() { Initialize(); }

        /// <summary>Registers the editor, its settings and its painter under the editor's name.</summary>
        public static void Initialize()
        {
            EditorRegistrationInfo.Default.Editors.Add(
                new EditorClassInfo("DynamicSignalValueEdit", typeof(DynamicSignalValueEdit), typeof(DynamicSignalValueProperties),
                    typeof(PopupBaseEditViewInfo), new DynamicSignalValuePainter(), false, (EditImageIndexes)15,
                    typeof(DevExpress.Accessibility.PopupEditAccessible)));
        }

        public override string EditorTypeName => "DynamicSignalValueEdit";

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            DynamicSignalValueProperties source = item as DynamicSignalValueProperties;
            if (source == null)
                return;
            _tree = source._tree;
            _defaultValue = source._defaultValue;
            _defaultSignal = source._defaultSignal;
            _signalImage = source._signalImage;
            _normalImage = source._normalImage;
        }
    }
}
