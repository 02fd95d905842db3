using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;

namespace qualelia.IOManager.Controls
{
    /// <summary>
    /// The TCP/IP interface page (iomlo: a property group with the reset button above the grid of the
    /// interface's connections) under the readable names its derived pages use: the window's load (iomax),
    /// store (iomay) and diagnose answer (iomac) reach them as the virtual hooks onActiveModuleChange,
    /// saveState and onDriverDiagnoseInfoArrived, for the module (interface) the page shows.
    /// </summary>
    internal class ioCfgBaseDerived : iomlo
    {
        /// <summary>The parameter grid's name and type columns; a page that shows no parameters removes them.</summary>
        protected GridColumn colParamName = new GridColumn { Name = "colParamName", Caption = iomf.ioma("Name"), Visible = false };
        protected GridColumn colParamType = new GridColumn { Name = "colParamType", Caption = iomf.ioma("Type"), Visible = false };

        public ioCfgBaseDerived()
        {
            gvParams.Columns.Add(colParamName);
            gvParams.Columns.Add(colParamType);
        }

        protected GroupBox gbProps => iomam;
        protected Button btResetStats => ioman;
        protected GridControl gridParams => iomv;
        protected GridView gvParams => iomx;
        protected PersistentRepository persistentRepository => auy;
        protected RepositoryItemTextEdit repItem => iomy;

        /// <summary>The interface the page shows (set by the window's load).</summary>
        protected iocarg m_activeModule => iomap;

        /// <summary>The number under which the page's diagnose request was set; answers to other requests are not this module's.</summary>
        protected int modNr => iomaq;

        /// <summary>Whether the page has a help topic of its own.</summary>
        protected virtual bool htmlHelp
        {
            get { return false; }
        }

        public override void iomax(object config, object context)
        {
            base.iomax(config, context);
            onActiveModuleChange(this, config);
        }

        public override void iomay()
        {
            saveState();
            base.iomay();
        }

        public override void iomac(string source, int requestIndex, object[] data)
        {
            onDriverDiagnoseInfoArrived(source, requestIndex, data);
        }

        /// <summary>Called when the page shows another interface (m_activeModule); a derived page fills its fields from it.</summary>
        public virtual void onActiveModuleChange(object sender, object e)
        {
        }

        /// <summary>Called when the page's edits are stored; a derived page writes its fields back to m_activeModule.</summary>
        public virtual void saveState()
        {
        }

        /// <summary>A diagnose answer of the driver: the connections of the TCP/IP diagnosis go to the grid.</summary>
        public virtual void onDriverDiagnoseInfoArrived(string moduleType, int moduleNr, params object[] infoObjs)
        {
            base.iomac(moduleType, moduleNr, infoObjs);
        }

        /// <summary>Shows the connections (null empties the grid).</summary>
        protected void Update(qualelia.Driver.DiagTcpIpConnection[] connections)
        {
            ioma(connections);
        }
    }
}
