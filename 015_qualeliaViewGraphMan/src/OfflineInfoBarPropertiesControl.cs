/*
 * Edits an InfoBarConfig for the offline graph's info bar. LoadDatasource picks the config object
 * and copies its fields into the check boxes, color buttons, alignment radio buttons and font
 * editor; SaveDatasource writes the control values back into that same object. Saving then
 * optionally persists it to the registry and hands it to the graph manager. LoadDatasource must
 * set a non-null config before SaveDatasource is called.
 */
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.GraphMan.Common;
using qualelia.View.GraphMan.Properties;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
    /// <summary>
    /// User control for setting info bar properties
    /// </summary>
    internal partial class OfflineInfoBarPropertiesControl : UserControl, IViewPropertiesNode
    {
        /// <summary>
        /// May be null; SaveDatasource then skips applying the config to a graph.
        /// </summary>
        readonly OfflineGraphManager graphManager;

        /// <summary>
        /// Set by LoadDatasource and written back by SaveDatasource.
        /// </summary>
        InfoBarConfig infoBarConfig;

        /// <summary>
        /// Returned by Nodes; nothing in this class adds entries, so it stays empty here.
        /// </summary>
        private System.Collections.Generic.List<IViewPreferencesNode> nodes = new System.Collections.Generic.List<IViewPreferencesNode>();

        /// <summary>
        /// Generic editor to start font dialog after clicking the …-button
        /// </summary>
        protected GenericValueEditor edFont;

        public OfflineInfoBarPropertiesControl(IViewHost host, OfflineGraphManager graphManager)
        {
            // Must run first because it creates tbFontDummy, which the next line replaces with the
            // font editor.
            InitializeComponent();
            this.graphManager = graphManager;
            // replace the dummy textbox with the value editor
            edFont = ReplaceUtil.ReplaceControl(tbFontDummy, new GenericValueEditor(typeof(System.Drawing.Font)));
        }

        #region IPropertiesNode implementation

        public string NodeName
        {
            get
            {
                return Resources.PropInfoBarName;
            }
        }

        public System.Drawing.Image NodeImage
        {
            get { return Resources.DatasourceImage; }
        }

        public System.Windows.Forms.Control PreferencesControl
        {
            get { return this; }
        }

        public System.Collections.Generic.List<IViewPreferencesNode> Nodes
        {
            get { return nodes; }
        }

        public void LoadDatasource(object datasource, bool bPreferences)
        {
            // In preferences mode a new InfoBarConfig is used and datasource is ignored; otherwise
            // a datasource that is not an InfoBarConfig yields null and the controls stay
            // unchanged.
            if(bPreferences)
                infoBarConfig = new InfoBarConfig();
            else
                infoBarConfig = datasource as InfoBarConfig;
            if (infoBarConfig == null) return;

            checkBoxShowInfoBar.Checked = infoBarConfig.InfoBarVisibility;
            cbShowFullPath.Checked = infoBarConfig.ShowFullPath;

            ceBackColor.SelectedColor = infoBarConfig.InfoBarBackColor;
            ceFontColor.SelectedColor = infoBarConfig.InfoBarForeColor;
            // At most one button ends up checked; an alignment outside these three leaves all
            // three unchecked.
            rbAlignLeft.Checked = infoBarConfig.InfoBarTextAlignment == HorizontalAlignment.Left;
            rbAlignCenter.Checked = infoBarConfig.InfoBarTextAlignment == HorizontalAlignment.Center;
            rbAlignRight.Checked = infoBarConfig.InfoBarTextAlignment == HorizontalAlignment.Right;
            edFont.Value = infoBarConfig.InfoBarFont;
        }

        public void SaveDatasource(bool bApplyToPreferences)
        {
            infoBarConfig.InfoBarVisibility = checkBoxShowInfoBar.Checked;
            infoBarConfig.ShowFullPath = cbShowFullPath.Checked;

            infoBarConfig.InfoBarBackColor = ceBackColor.SelectedColor;
            infoBarConfig.InfoBarForeColor = ceFontColor.SelectedColor;
            // If no button is checked the previous alignment is kept.
            if (rbAlignLeft.Checked) infoBarConfig.InfoBarTextAlignment = HorizontalAlignment.Left;
            if (rbAlignCenter.Checked) infoBarConfig.InfoBarTextAlignment = HorizontalAlignment.Center;
            if (rbAlignRight.Checked) infoBarConfig.InfoBarTextAlignment = HorizontalAlignment.Right;
            infoBarConfig.InfoBarFont = (System.Drawing.Font)edFont.Value;

            // The registry write happens only for preferences, while the graph manager gets the
            // config either way.
            if (bApplyToPreferences)
                infoBarConfig.SaveToRegistry();

            if (graphManager != null)
                graphManager.ApplyInfoBarConfiguration(infoBarConfig);
        }
        #endregion
    }
}
