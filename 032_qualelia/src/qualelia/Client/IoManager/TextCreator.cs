using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.Client.IoManager.TextCreator;

// The parts of the module page (ModuleControl) that the text creator page names: the shown module
// (Configuration), the general page's grid, the analog signal grid, a mode button on a tool strip above
// the pages (made on first use) and the page's processor, made when a module is shown.
public partial class ModuleControl
{
    private ToolStripButton modeButtonItem;

    /// <summary>The module shown.</summary>
    protected iocalv Configuration => iomcz;

    /// <summary>The general page's property grid (a PropertyGridControl, which can be initialised in batches).</summary>
    protected DevExpress.XtraVerticalGrid.PropertyGridControl generalGrid => iomcx as DevExpress.XtraVerticalGrid.PropertyGridControl;

    protected z analogSignalGrid => iomdd;

    /// <summary>A button on a tool strip above the pages; the strip is added the first time a page asks for it.</summary>
    protected ToolStripButton modeButton
    {
        get
        {
            if (modeButtonItem == null)
            {
                modeButtonItem = new ToolStripButton { DisplayStyle = ToolStripItemDisplayStyle.Text };
                ToolStrip strip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
                strip.Items.Add(modeButtonItem);
                Controls.Add(strip);
                // The tab control fills what the strip leaves.
                Controls.SetChildIndex(strip, Controls.Count - 1);
            }
            return modeButtonItem;
        }
    }

    /// <summary>The processor of the module shown (null: the page has none).</summary>
    protected ModuleProcessor Processor { get; private set; }

    /// <summary>The page's processor for the module just shown; the base page has none.</summary>
    protected virtual ModuleProcessor CreateProcessor() => null;

    /// <summary>The page works with this processor from now on and shows the module anew.</summary>
    protected void UpdateProcessor(ModuleProcessor processor)
    {
        Processor = processor;
        RefreshView();
    }
}

namespace qualelia.Client.IoManager
{
    /// <summary>What a module page does with the module it shows besides editing it (e.g. the text creator's preview).</summary>
    public class ModuleProcessor
    {
        public ModuleProcessor(iocalv module)
        {
            Module = module;
        }

        public iocalv Module { get; }
    }
}

namespace qualelia.Client.IoManager.TextCreator
{
    /// <summary>
    /// The preview tab of the text creator page. In preview mode it shows the text the server puts together
    /// for the module (the module's text channel value), in actual mode the actual values the page receives,
    /// one per line. Changed is raised when what it shows changes.
    /// </summary>
    internal class TextCreatorPreview : UserControl
    {
        private readonly TextBox text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
        private TextCreatorConfigData configuration;
        private int requestIndex = -1;

        public event EventHandler Changed;

        public TextCreatorPreview()
        {
            Controls.Add(text);
        }

        /// <summary>Shows the composed text (true) or the actual values (false).</summary>
        public bool PreviewMode { get; set; } = true;

        public void SetConfiguration(TextCreatorConfigData config)
        {
            configuration = config;
            Reset();
        }

        public void Reset()
        {
            requestIndex = -1;
            Show(string.Empty);
        }

        /// <summary>Asks for the module's text (in preview mode); the answer is at the request's place.</summary>
        public void AddDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int updateTime)
        {
            requestIndex = -1;
            if (configuration == null || !PreviewMode)
                return;
            requestIndex = requests.Count;
            requests.Add(new DiagnoseRequest(DiagnoseRequestType.TextChannelValue, configuration.ModuleNr, 0, 0));
        }

        public void SetValues(object[] values)
        {
            if (values == null)
                return;
            if (PreviewMode)
            {
                if (requestIndex >= 0 && requestIndex < values.Length)
                    Show(values[requestIndex] as string ?? string.Empty);
                return;
            }
            StringBuilder lines = new StringBuilder();
            foreach (object value in values)
                lines.AppendLine(Convert.ToString(value));
            Show(lines.ToString());
        }

        private void Show(string value)
        {
            if (text.Text == value)
                return;
            text.Text = value;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The text creator page's processor: switches its preview between the composed text and the actual values.</summary>
    internal class TextCreatorProcessor : ModuleProcessor
    {
        private readonly TextCreatorPreview preview;

        public TextCreatorProcessor(iocalv module, TextCreatorPreview preview, bool previewMode)
            : base(module)
        {
            this.preview = preview;
            SetPreviewMode(previewMode);
        }

        /// <summary>The preview shows the composed text (true) or the actual values; the page asks for its values anew.</summary>
        public ModuleProcessor SetPreviewMode(bool previewMode)
        {
            preview.PreviewMode = previewMode;
            preview.Reset();
            return this;
        }
    }
}
