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
    /// OnPropertyValueChanged. m_grid is the view of the signal grid last focused (the input grid at first), and
    /// m_useDataTypes tells whether its signals take data types.
    /// </summary>
    internal class IOPropertyGrid : UserControl
    {
        protected readonly PropertyGrid m_propertyGrid;
        protected readonly IOManagerGrid m_inputGrid;
        protected readonly IOManagerGrid m_outputGrid;
        protected object m_entity;
        protected GridEntityType m_type;
        private IOManagerGrid m_focusedGrid;

        public IOPropertyGrid()
        {
            m_propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, Name = "m_propertyGrid" };
            m_inputGrid = new IOManagerGrid { Dock = DockStyle.Fill, Name = "m_inputGrid" };
            m_outputGrid = new IOManagerGrid { Dock = DockStyle.Fill, Name = "m_outputGrid" };
            m_focusedGrid = m_inputGrid;
            m_inputGrid.Enter += delegate { m_focusedGrid = m_inputGrid; };
            m_outputGrid.Enter += delegate { m_focusedGrid = m_outputGrid; };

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

        /// <summary>The view of the signal grid last focused.</summary>
        public DevExpress.XtraGrid.Views.Grid.GridView m_grid => m_focusedGrid.iomb;

        /// <summary>The focused grid's signals take data types (analog signals); binary signals are read as integers.</summary>
        public bool m_useDataTypes => m_focusedGrid.ioma.Analog;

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
