using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Node control of a configuration item that stands as a folder in the explorer. Its settings
    /// panel is the subclass's own, unless a panel type is given: then one shared instance of that
    /// type (cached under the type's name) is shown.
    /// </summary>
    public class FolderNodeControl : ModulePropertyControl
    {
        protected Type m_controlType;

        public FolderNodeControl(IoExplorerTreeView tree, IoNode data, Type controlType)
            : base(tree, data)
        {
            m_controlType = controlType;
        }

        public override Control GetPropertyControl()
        {
            if (m_controlType == null)
                return base.GetPropertyControl();
            Control ctrl = SharedObjects.Cache[m_controlType.Name] as Control;
            if (ctrl == null)
            {
                ctrl = (Control)Activator.CreateInstance(m_controlType);
                SharedObjects.Cache[m_controlType.Name] = ctrl;
            }
            return ctrl;
        }
    }
}
