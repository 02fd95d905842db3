using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using qualelia.Utility.Controls.Grid;

namespace qualelia.Controls
{
    /// <summary>The kind of entity an I/O property grid shows; a rack interface module keeps its bus link at index 1.</summary>
    internal enum GridEntityType
    {
        Module,
        ModuleRackInterface,
    }

    /// <summary>
    /// The property grid of an entity of the I/O explorer's device model (a module or channel) with the entity's
    /// input and output signal grids below it. ResetNodes shows an entity; a changed property goes to
    /// OnPropertyValueChanged.
    /// </summary>
    internal class IOPropertyGrid : UserControl
    {
        protected readonly PropertyGrid m_propertyGrid;
        protected readonly IOManagerGrid m_inputGrid;
        protected readonly IOManagerGrid m_outputGrid;
        protected object m_entity;
        protected GridEntityType m_type;

        public IOPropertyGrid()
        {
            m_propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, Name = "m_propertyGrid" };
            m_inputGrid = new IOManagerGrid { Dock = DockStyle.Fill, Name = "m_inputGrid" };
            m_outputGrid = new IOManagerGrid { Dock = DockStyle.Fill, Name = "m_outputGrid" };

            var tabs = new TabControl { Dock = DockStyle.Fill };
            var inputPage = new TabPage("Input");
            inputPage.Controls.Add(m_inputGrid);
            var outputPage = new TabPage("Output");
            outputPage.Controls.Add(m_outputGrid);
            tabs.TabPages.Add(inputPage);
            tabs.TabPages.Add(outputPage);

            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add(m_propertyGrid);
            split.Panel2.Controls.Add(tabs);
            Controls.Add(split);

            m_propertyGrid.PropertyValueChanged += OnPropertyValueChanged;
        }

        /// <summary>Shows an entity (anew, after a property that names its nodes changed).</summary>
        protected void ResetNodes(object entity)
        {
            m_entity = entity;
            m_propertyGrid.SelectedObject = entity;
        }

        protected virtual void OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            m_propertyGrid.Refresh();
        }
    }

    /// <summary>The value a drop-down property editor hands back for a property (the value unchanged when the editor has none).</summary>
    internal delegate object EditValueRequestedHandler(ITypeDescriptorContext context, IServiceProvider provider, object value);

    /// <summary>
    /// The drop-down editor of a property naming a node (a PROFINET device name): the property grid showing the
    /// entity answers through EditValueRequested (e.g. with the names the tap reports).
    /// </summary>
    internal class EditNodesEditor : UITypeEditor
    {
        public static event EditValueRequestedHandler EditValueRequested;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            EditValueRequestedHandler handler = EditValueRequested;
            return handler != null ? handler(context, provider, value) : value;
        }
    }
}

namespace qualelia.Data
{
    /// <summary>A channel of the I/O explorer's device model: Parent is what holds it (a PROFINET tap's structure).</summary>
    internal class IOChannel
    {
        public object Parent { get; set; }
    }

    /// <summary>An analog channel of a PROFINET device: DeviceName names the device, picked from the tap's devices.</summary>
    internal class LORDERELAnalog : IOChannel
    {
        [Editor(typeof(qualelia.Controls.EditNodesEditor), typeof(UITypeEditor))]
        public string DeviceName { get; set; }
    }
}
