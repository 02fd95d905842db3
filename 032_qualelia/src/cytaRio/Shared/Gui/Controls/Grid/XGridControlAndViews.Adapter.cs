using System;
using System.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using qualelia.Utility.Controls.Grid;

namespace cytaRio.Shared.Gui.Controls.Grid
{
    /// <summary>
    /// The grid under the readable names its Dig512 grid uses: the signals come from an adapter
    /// (SetAdapter), the columns of a view from a layout (CustomizeGridView) whose width shares are
    /// applied to the view's width (CustomizeData); cell changes are raised to the page
    /// (RaiseInvalidateNeeded); rows are copied and pasted through GridCopyPasteHelper.
    /// </summary>
    public partial class XGridControlAndViews : cytaRio.Shared.ICopyPasteHandler
    {
        protected GridSignalAdapter m_adapter;
        protected bool m_bShowStrips;
        protected bool m_bShowEvenlyStrips;
        protected GridStripType m_activeStripType;

        /// <summary>Column layout of the signal views.</summary>
        protected GridDrawParams m_parameters;

        /// <summary>Shows the signals of an adapter (null: none).</summary>
        public virtual void SetAdapter(GridSignalAdapter adapter, bool showStrips, bool showEvenlyStrips, GridStripType activeStripType)
        {
            this.m_adapter = adapter;
            this.m_bShowStrips = showStrips;
            this.m_bShowEvenlyStrips = showEvenlyStrips;
            this.m_activeStripType = activeStripType;
            this.grid.DataSource = adapter == null ? null : adapter.GetSignalsFromAdapter(activeStripType, showEvenlyStrips);
        }

        public void SetAdapter(GridSignalAdapter adapter, bool showStrips, bool showEvenlyStrips)
        {
            this.SetAdapter(adapter, showStrips, showEvenlyStrips, this.m_activeStripType);
        }

        /// <summary>The view the user works in.</summary>
        public virtual GridView GridView
        {
            get { return this.iomb; }
        }

        /// <summary>Reads the adapter's signals again.</summary>
        public virtual void ResetAdapter()
        {
            GridSignalAdapter adapter = this.m_adapter;
            this.m_adapter = null;
            this.SetAdapter(adapter, this.m_bShowStrips, this.m_bShowEvenlyStrips, this.m_activeStripType);
        }

        /// <summary>Shows the current values again.</summary>
        public virtual void InvalidateValues()
        {
            this.GridView.RefreshData();
        }

        public virtual void LayoutChanged()
        {
            this.GridView.LayoutChanged();
        }

        /// <summary>Column layout of the signal views: the one the module page gives, else the main view's.</summary>
        protected GridDrawParams CalculateDrawParams()
        {
            GridDrawParams parameters = new GridDrawParams();
            this.LayoutNeeded?.Invoke(parameters, iocahb.Digital, false);
            if (parameters.Columns.Count == 0)
                parameters.ioma(new System.Collections.Generic.List<iocbbi>(this.iomm.Columns).ToArray());
            return parameters;
        }

        /// <summary>Builds the columns of a view from a layout; its changed cells go to dataGridView_CellValueChanged.</summary>
        protected void CustomizeGridView(GridView view, GridDrawParams parameters)
        {
            if (view == null || parameters == null)
                return;
            view.BeginUpdate();
            try
            {
                view.Columns.Clear();
                int index = 0;
                foreach (iocbbi definition in parameters.Columns)
                {
                    GridColumn column = view.Columns.AddField(definition.ioca);
                    column.Caption = global::iomf.ioma(definition.iocb);
                    column.OptionsColumn.AllowEdit = definition.iocc != GridEditType.ReadOnly && definition.iocc != GridEditType.None;
                    column.Visible = true;
                    column.VisibleIndex = index++;
                }
            }
            finally
            {
                view.EndUpdate();
            }
        }

        /// <summary>Gives the columns of a view their share of its width; a reset sort order drops the view's sorting.</summary>
        protected void CustomizeData(GridView view, GridDrawParams parameters)
        {
            if (view == null || parameters == null)
                return;
            int width = Math.Max(this.Width - view.IndicatorWidth, 0);
            foreach (iocbbi definition in parameters.Columns)
            {
                GridColumn column = view.Columns.ColumnByFieldName(definition.ioca);
                if (column != null)
                    column.Width = (int)(width * definition.iocd);
            }
            if (parameters.SortReset)
            {
                view.SortInfo.Clear();
                parameters.SortReset = false;
            }
        }

        /// <summary>The indicator of a signal view is as wide as the number of its last signal.</summary>
        protected void InitIndicator(GridView view, Graphics g, SignalBase lastSignal)
        {
            string widest = lastSignal == null ? "0" : (lastSignal.SignalNr * 10).ToString();
            view.IndicatorWidth = (int)(g.MeasureString(widest, view.Appearance.Row.Font).Width + 0.5F);
        }

        /// <summary>An editor was opened: its text is selected.</summary>
        protected void gridView_ShownEditor(object sender, EventArgs e)
        {
            GridView view = sender as GridView;
            DevExpress.XtraEditors.TextEdit editor = view == null ? null : view.ActiveEditor as DevExpress.XtraEditors.TextEdit;
            if (editor != null)
                editor.SelectAll();
        }

        /// <summary>Raises the change of a cell to the page (iomh).</summary>
        protected void RaiseInvalidateNeeded(object sender, GridInvalidateArgs args)
        {
            this.iomaw(sender, args);
        }

        public bool CanCopy()
        {
            return this.GridView.RowCount > 0;
        }

        public bool CanPaste()
        {
            return this.GridView.Editable && System.Windows.Forms.Clipboard.ContainsText();
        }

        void cytaRio.Shared.ICopyPasteHandler.Copy()
        {
            GridCopyPasteHelper.Copy(this.GridView, true);
        }

        void cytaRio.Shared.ICopyPasteHandler.Paste()
        {
            GridCopyPasteHelper.Paste(this.GridView);
        }
    }
}
