/*
 * Edits a trigger line of type 5 as a free expression in an ExpressionEditor that is created in
 * code and docked to fill the control. Edits are written to the line and reported to the
 * TriggerPanel, except while SetTriggerLine is loading. The last expression is remembered across
 * lines.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Data;
using qualelia.Expressions;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
    class TriggerCustomControl : UserControl, ITriggerView
    {
        private TriggerPanel m_panel;
        private bool m_boRefreshing;
        private TriggerLines m_triggerLine;
        private cytaRio.Shared.Gui.Controls.ExpressionEditor expressionEditor1;
        /// <summary>
        /// Holds the last expression written or loaded, so a line switched to this type keeps the
        /// text entered before instead of its own m_szCustom.
        /// </summary>
        private string m_szPreviousExpression;
        private System.ComponentModel.IContainer components;

        public TriggerCustomControl(TriggerPanel panel)
        {
            InitializeComponent();
            m_panel = panel;
            m_szPreviousExpression = "";
            expressionEditor1 = new cytaRio.Shared.Gui.Controls.ExpressionEditor(null, null, null, false);
            expressionEditor1.Dock = DockStyle.Fill;
            expressionEditor1.SetConfig(panel.PQUConfig, panel.CurrentIO);
            expressionEditor1.ExpressionChanged += ExpressionEditor1_ExpressionChanged;
            Controls.Add(expressionEditor1);
        }

        /// <summary>
        /// The line's m_szCustom is taken only when the line is already type 5 or nothing is
        /// remembered yet. Otherwise the remembered expression is shown, e.g. a type 3 line then
        /// displays the previous text.
        /// </summary>
        public void SetTriggerLine(TriggerLines m_line)
        {
            m_boRefreshing = true;
            m_triggerLine = m_line;
            if (m_line.m_triggerType == 5 || m_szPreviousExpression.Length == 0)
                m_szPreviousExpression = m_line.m_szCustom;
            expressionEditor1.Expression = m_szPreviousExpression;
            m_boRefreshing = false;
        }

        public void UpdateRTELine()
        {
            if (m_triggerLine == null)
                return;
            m_triggerLine.m_triggerType = 5;
            m_triggerLine.m_szCustom = expressionEditor1.Expression;
            m_triggerLine.UpdateListView();
            // Remembering the expression after the write keeps SetTriggerLine showing this text
            // for the next line that is not yet type 5.
            m_szPreviousExpression = expressionEditor1.Expression;
        }

        public void UpdateIoConfig(CIoConfig cfg)
        {
            expressionEditor1.UpdateIoConfig(cfg);
        }

        private void ExpressionEditor1_ExpressionChanged(object sender, EventArgs e)
        {
            if (m_boRefreshing)
                return;
            UpdateRTELine();
            m_panel.ValuesChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriggerCustomControl));
            this.SuspendLayout();
            // 
            // TriggerCustomControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TriggerCustomControl";
            this.ResumeLayout(false);
        }
    }
}
