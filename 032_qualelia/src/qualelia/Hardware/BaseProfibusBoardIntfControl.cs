using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using qualelia.IoConfiguration;

namespace qualelia.Hardware
{
    /// <summary>
    /// Base page of a fieldbus board's interface (the Modbus CIFX board's page derives from it): the
    /// property group (gbProps) with the reset button and the sequence state, and below it the board's
    /// slaves (slaveStatus: the modules linked to the interface). The window hands the page its interface
    /// (iomax: SetObjectInfo, kept as m_obj) and stores the edits (iomay: GetObjectInfo).
    /// </summary>
    internal class BaseProfibusBoardIntfControl : UserControl, iomid
    {
        /// <summary>Told when the page switches the sequence check on or off.</summary>
        public interface IIgnoreSequence
        {
            void IgnoreSequenceChanged();
        }

        protected GroupBox gbProps;
        protected Button btResetStats;
        protected Label lblState;
        protected ListView slaveStatus;
        protected ToolTipController toolTip;
        protected PersistentRepository persistentRepository1;
        protected RepositoryItemComboBox repositoryItemComboBox1;

        /// <summary>The interface the page shows.</summary>
        protected object m_obj;

        /// <summary>The sequence check is ignored (then the sequence state is not shown).</summary>
        protected bool bIgnoreSeq;

        /// <summary>Told when bIgnoreSeq changes; none by default.</summary>
        protected IIgnoreSequence bIgSeqProp;

        public BaseProfibusBoardIntfControl()
        {
            this.gbProps = new GroupBox();
            this.btResetStats = new Button();
            this.lblState = new Label();
            this.slaveStatus = new ListView();
            this.toolTip = new ToolTipController();
            this.persistentRepository1 = new PersistentRepository();
            this.repositoryItemComboBox1 = new RepositoryItemComboBox();
            this.gbProps.SuspendLayout();
            this.SuspendLayout();
            this.gbProps.Name = "gbProps";
            this.gbProps.Text = iomf.ioma("Properties");
            this.gbProps.Location = new Point(4, 4);
            this.gbProps.Size = new Size(592, 140);
            this.gbProps.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.gbProps.Controls.Add(this.btResetStats);
            this.gbProps.Controls.Add(this.lblState);
            this.btResetStats.Name = "btResetStats";
            this.btResetStats.Text = iomf.ioma("Reset statistics");
            this.btResetStats.Location = new Point(450, 18);
            this.btResetStats.Size = new Size(130, 23);
            this.lblState.Name = "lblState";
            this.lblState.Location = new Point(450, 48);
            this.lblState.Size = new Size(130, 17);
            this.slaveStatus.Name = "slaveStatus";
            this.slaveStatus.View = System.Windows.Forms.View.Details;
            this.slaveStatus.FullRowSelect = true;
            this.slaveStatus.Columns.Add(iomf.ioma("Slave"), 300);
            this.slaveStatus.Columns.Add(iomf.ioma("In use"), 80);
            this.slaveStatus.Location = new Point(4, 148);
            this.slaveStatus.Size = new Size(592, 248);
            this.slaveStatus.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Controls.Add(this.slaveStatus);
            this.Controls.Add(this.gbProps);
            this.Size = new Size(600, 400);
            this.gbProps.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>Shows the interface (obj): its slaves, the modules linked to its connection points.</summary>
        public virtual void SetObjectInfo(object obj, object objConfig)
        {
            this.m_obj = obj;
            this.slaveStatus.Items.Clear();
            if (obj is iocarg board)
            {
                var modules = new List<iocalv>();
                foreach (iocarf point in board.iocc)
                    foreach (iocals link in point.iocac)
                        if (link.ioca != null && !modules.Contains(link.ioca))
                            modules.Add(link.ioca);
                foreach (iocarf point in board.ioce)
                    foreach (iocals link in point.iocac)
                        if (link.ioca != null && !modules.Contains(link.ioca))
                            modules.Add(link.ioca);
                foreach (iocalv module in modules)
                    this.slaveStatus.Items.Add(new ListViewItem(new[] { module.DisplayName, iomf.ioma(module.Enabled ? "Yes" : "No") }));
            }
        }

        /// <summary>Writes the page's edits back to the interface (m_obj).</summary>
        public virtual void GetObjectInfo()
        {
        }

        void iomid.iomax(object data, object context) => SetObjectInfo(data, context);

        void iomid.iomay() => GetObjectInfo();
    }
}
