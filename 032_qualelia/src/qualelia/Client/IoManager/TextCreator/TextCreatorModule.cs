/*
 * Extends the module control with a preview tab and a switch between preview and actual mode; the
 * mode is stored in the profile and passed to the processor. Diagnose requests and received values
 * go to the preview before the base class. Preview changes are batched through timerPreview: each
 * change starts it, and the tick stops it and refreshes the view only while the control has a
 * parent. LoadModule hands the preview its configuration, and CreateProcessor keeps the processor
 * so later mode toggles can reach it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Utility;

namespace qualelia.Client.IoManager.TextCreator
{
    internal class TextCreatorModule : ModuleControl
    {
        private TextCreatorPreview preview;
        private Crownwood.DotNetMagic.Controls.TabPage tabPreview;
        private TextCreatorConfigData textCreatorConfig;
        private TextCreatorProcessor processor;
        private bool previewMode;
        private IContainer components;
        private System.Windows.Forms.Timer timerPreview;

        public TextCreatorModule()
        {
            InitializeComponent();
            preview = new TextCreatorPreview();
            preview.Changed += new EventHandler(OnPreviewChanged);
            // Read from section "TextCreator", key "Mode". A stored 1 means preview, and 1 is also
            // the default.
            previewMode = Profiler.ReadProfileInt("TextCreator", "Mode", 1) == 1;
            modeButton.Text = LanguageStrings.GetString(previewMode ? "TextCreatorPreview" : "TextCreatorActual");
            modeButton.ToolTipText = LanguageStrings.GetString("TextCreatorModeTooltip", IOManagerResources.TextCreatorPreviewTitle);
            modeButton.Click += new EventHandler(OnModeButtonClick);
        }

        #region Event handlers
        /// <summary>
        /// The new mode is saved at once. An existing processor is told the mode, and its result is
        /// passed to UpdateProcessor. Without a processor, the mode is only used when
        /// CreateProcessor runs.
        /// </summary>
        private void OnModeButtonClick(object sender, EventArgs e)
        {
            previewMode = !previewMode;
            Profiler.WriteProfileInt("TextCreator", "Mode", previewMode ? 1 : 0);
            modeButton.Text = LanguageStrings.GetString(previewMode ? "TextCreatorPreview" : "TextCreatorActual");
            if (processor != null)
            {
                UpdateProcessor(processor.SetPreviewMode(previewMode));
            }
        }

        /// <summary>
        /// Starting a timer that is already running does not add a refresh, so a burst of changes
        /// leads to one refresh per tick.
        /// </summary>
        private void OnPreviewChanged(object sender, EventArgs e)
        {
            timerPreview.Start();
        }

        private void timerPreview_Tick(object sender, EventArgs e)
        {
            timerPreview.Stop();
            if (Parent != null)
            {
                RefreshView();
            }
        }
        #endregion Event handlers

        /// <summary>
        /// The preview tab is created once, with image 46, and kept at position 1; an existing
        /// Analog tab is moved to position 2. Example: General, Analog, Digital becomes General,
        /// Preview, Analog, Digital.
        /// </summary>
        protected override void UpdateTabPages(bool refresh)
        {
            base.UpdateTabPages(refresh);
            if (tabPreview == null)
            {
                tabPreview = new Crownwood.DotNetMagic.Controls.TabPage(IOManagerResources.TextCreatorPreviewTitle, preview, 46);
                tabControl.TabPages.Insert(1, tabPreview);
            }
            else if (tabControl.TabPages.IndexOf(tabPreview) != 1)
            {
                if (tabControl.TabPages.Contains(tabPreview))
                {
                    tabControl.TabPages.Remove(tabPreview);
                }
                tabControl.TabPages.Insert(1, tabPreview);
            }
            int analogIndex = tabControl.TabPages.IndexOf(tabAnalog);
            if (analogIndex >= 0 && analogIndex != 2)
            {
                tabControl.TabPages.Remove(tabAnalog);
                tabControl.TabPages.Insert(2, tabAnalog);
            }
        }

        public override void LoadModule(object sender, object data)
        {
            base.LoadModule(sender, data);
            // The cast yields null when the configuration is of another type, and that null is
            // passed to the preview.
            textCreatorConfig = Configuration as TextCreatorConfigData;
            preview.SetConfiguration(textCreatorConfig);
        }

        public override void ResetModule()
        {
            base.ResetModule();
            preview.Reset();
        }

        /// <summary>
        /// The preview's requests are added first, so they take the lower indexes through the
        /// shared ref counter.
        /// </summary>
        protected override void AddDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int index)
        {
            preview.AddDiagnoseRequests(provider, requests, ref index);
            base.AddDiagnoseRequests(provider, requests, ref index);
        }

        /// <summary>
        /// Values for another module index are dropped. Matching values reach the preview before
        /// the base handler.
        /// </summary>
        public override void OnValuesReceived(string name, int moduleIndex, object[] values)
        {
            if (ModuleIndex != moduleIndex)
            {
                return;
            }
            preview.SetValues(values);
            base.OnValuesReceived(name, moduleIndex, values);
        }

        protected override ModuleProcessor CreateProcessor()
        {
            // Keeps the processor so the mode button can reach it, and creates it in the current
            // mode.
            processor = new TextCreatorProcessor(Configuration, preview, previewMode);
            return processor;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The preview timer is owned by components, so Dispose releases it together with the
        /// container.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            timerPreview = new System.Windows.Forms.Timer(components);
            tabControl.SuspendLayout();
            ((Control)tabGeneral).SuspendLayout();
            ((ISupportInitialize)generalGrid).BeginInit();
            ((Control)tabAnalog).SuspendLayout();
            ((Control)tabDigital).SuspendLayout();
            SuspendLayout();
            tabControl.Controls.SetChildIndex((Control)tabGeneral, 0);
            tabGeneral.Title = "General";
            tabAnalog.Title = "Analog";
            ((Control)tabAnalog).Controls.SetChildIndex((Control)analogSignalGrid, 0);
            tabDigital.Title = "Digital";
            timerPreview.Tick += new EventHandler(timerPreview_Tick);
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            Name = "TextCreatorModuleControl";
            tabControl.ResumeLayout(false);
            ((Control)tabGeneral).ResumeLayout(false);
            ((Control)tabGeneral).PerformLayout();
            ((ISupportInitialize)generalGrid).EndInit();
            ((Control)tabAnalog).ResumeLayout(false);
            ((Control)tabDigital).ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
